/*
 * Tests drive the selection screen that Program.Load builds, run frames with Program.Run and check
 * its status string, the camera transform and the panels. Each test starts from a fresh prefs file
 * and, where given, a saved car. Frames are 1/60 s each, so 6 frames are 0.1 s, 30 are half a
 * second and 900 give the camera time to settle. Cars sit 10 apart on x, so car n's camera x is 10
 * n.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its clock, keys and coroutines in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, through the scene as the example builds it, then the rules the
// jobs rest on.
public class JobTests
{
    private static SelectCarToDrive1 Load(int? saved)
    {
        // PlayerPrefs rereads the file on every call, so after this delete Load(null) starts with
        // no saved car and sees only what is written below.
        File.Delete("PlayerPrefs.txt");
        if (saved != null)
        {
            // Written as given, so out-of-range values such as -1 and 9 reach the screen
            // unchanged.
            PlayerPrefs.SetInt("selectedCarPref", saved.Value);
        }
        return Program.Load();
    }

    /// <summary>
    /// Sets every panel on and the prompt off, the opposite of the "menu off prompt on" that later
    /// checks expect, so a pass shows the screen reset them.
    /// </summary>
    private static void OpenMenusAndHidePrompt(SelectCarToDrive1 select)
    {
        select.selectMenuGUI.enabled = select.sceneSelect.enabled = select.raceOptions.enabled = select.eliminationOptions.enabled = true;
        select.enterToSelect.gameObject.SetActive(false);
    }

    [Fact]
    public void Job1_RestoresTheSavedCarOnLoad()
    {
        var select = Load(5);
        Assert.True(select.rigidbody.freezeRotation);
        Assert.Contains("reflections 000001000 paint [] row 1", Program.Run(select, 60));
        // Car 5 is at x 50; after one second the camera has left 0 but not arrived.
        Assert.InRange(select.transform.position.x, 10, 49);
    }

    [Fact]
    public void Job1_LeavesCar0ForASavedValueOutside0To8()
    {
        var select = Load(-1);
        Assert.Contains("reflections 100000000 paint [] row 1", Program.Run(select, 60));
        // Exactly 0: for a value outside 0 to 8 the camera does not move at all.
        Assert.Equal(0, select.transform.position.x);
    }

    [Fact]
    public void Job2_PassesToTheSecondRowHalfASecondAfterLoadWhenTheSavedValueIsAbove8()
    {
        var select = Load(9);
        // 29 frames is just under half a second; the single frame at 536 makes it 30, exactly 0.5
        // s.
        Assert.Contains("row 1", Program.Run(select, 29));
        OpenMenusAndHidePrompt(select);
        ((Behaviour) select.diabloBody.GetComponent(typeof(CarColorDiablo))).enabled = true;
        Assert.Contains("paint [] row 2 menu off prompt on", Program.Run(select, 1));
        // Program.Run calls LateUpdate only while select is enabled, so once row 2 has control the
        // rotation must stay the same.
        var rotation = select.transform.rotation;
        Program.Run(select, 60);
        Assert.Equal(rotation, select.transform.rotation);
    }

    [Fact]
    public void Job3_TheCameraEasesToTheSelectedCarAndTurnsToIt()
    {
        var select = Load(2);
        // Damped: one frame turns the camera a 60th of the way, about 1 degree of 76 to the right.
        Program.Run(select, 1);
        // A 60th of 76 degrees is about 1.27 degrees of yaw, and sin of half that is about 0.011.
        Assert.InRange(select.transform.rotation.y, 0.005, 0.02);
        Program.Run(select, 60);
        Assert.InRange(select.transform.position.x, 1, 19);
        Program.Run(select, 900);
        // After 15 more seconds it sits at car 2's x of 20, with the height and depth it started
        // at.
        Assert.Equal(20, select.transform.position.x, 0.01);
        Assert.Equal(1.8, select.transform.position.y, 0.01);
        Assert.Equal(-5, select.transform.position.z, 0.01);
        // Looking down at the car from 1.8 up and 5 back: atan(1.8 / 5) about x.
        Assert.Equal(0.1719, select.transform.rotation.x, 0.001);
        // The cos of half of 19.8 degrees, that is, of 9.9 degrees.
        Assert.Equal(0.9851, select.transform.rotation.w, 0.001);
    }

    [Fact]
    public void Job4_RightArrowSelectsTheNextCar()
    {
        var select = Load(null);
        Program.Run(select, 60);
        OpenMenusAndHidePrompt(select);
        Assert.Contains("reflections 010000000 paint [Diablo] row 1 menu off prompt on", Program.Run(select, 900, KeyCode.RightArrow));
        // These three panels are not in the status string, so they are checked here.
        Assert.False(select.sceneSelect.enabled || select.raceOptions.enabled || select.eliminationOptions.enabled);
        Assert.Equal(10, select.transform.position.x, 0.01);
        // A second press within 0.1 s: the first press's run no longer switches its car's scripts on.
        Program.Run(select, 3, KeyCode.RightArrow);
        // Car 1, then car 2 after the three-frame press, then car 3 after this one: reflection 3
        // and RogueV6 paint.
        Assert.Contains("reflections 000100000 paint [RogueV6]", Program.Run(select, 60, KeyCode.RightArrow));
    }

    [Fact]
    public void Job5_LeftArrowSelectsThePreviousCar()
    {
        var select = Load(4);
        Program.Run(select, 60);
        OpenMenusAndHidePrompt(select);
        // From car 4, one step back is car 3, at x 30.
        Assert.Contains("reflections 000100000 paint [RogueV6] row 1 menu off prompt on", Program.Run(select, 900, KeyCode.LeftArrow));
        Assert.Equal(30, select.transform.position.x, 0.01);
    }

    [Fact]
    public void Job4And5_WrapAtBothEnds()
    {
        var select = Load(null);
        Program.Run(select, 60);
        // From car 0, LeftArrow wraps to car 8 at x 80; RightArrow from 8 wraps back to 0.
        Assert.Contains("reflections 000000001", Program.Run(select, 900, KeyCode.LeftArrow));
        Assert.Equal(80, select.transform.position.x, 0.01);
        Assert.Contains("reflections 100000000", Program.Run(select, 900, KeyCode.RightArrow));
        Assert.Equal(0, select.transform.position.x, 0.01);
    }

    [Fact]
    public void Job6_UpArrowPassesToTheSecondRow()
    {
        var select = Load(1);
        Program.Run(select, 60);
        OpenMenusAndHidePrompt(select);
        Assert.Contains("paint [] row 2 menu off prompt on", Program.Run(select, 60, KeyCode.UpArrow));
    }

    [Fact]
    public void Job7_ReturnPicksTheCarAndTheNextStartRestoresIt()
    {
        var select = Load(null);
        Program.Run(select, 60, KeyCode.RightArrow);
        Assert.Contains("paint [Viper]", Program.Run(select, 60, KeyCode.RightArrow));
        // Two RightArrow presses reached car 2; Return saves 2, takes the paint off, opens the
        // menu and hides the prompt.
        Assert.Contains("paint [] row 1 menu on prompt off saved 2", Program.Run(select, 60, KeyCode.Return));
        // A second Program.Load, with the file kept, restores car 2 from the saved value.
        Assert.Contains("reflections 001000000 paint [Viper]", Program.Run(Program.Load(), 60));
    }

    [Fact]
    public void Job8_OTurnsThePaintOffAndTheNextPressBackOn()
    {
        var select = Load(1);
        Assert.Contains("paint [Diablo]", Program.Run(select, 60));
        Assert.Contains("reflections 010000000 paint []", Program.Run(select, 60, KeyCode.O));
        Assert.Contains("reflections 010000000 paint [Diablo]", Program.Run(select, 60, KeyCode.O));
    }

    [Fact]
    public void Job9_TheReflectionFollows01SecondAfterAChangeAndThePaint02Second()
    {
        var select = Load(null);
        Program.Run(select, 60);
        // After 0.1 s the old car's reflection is already off and nothing of car 1 is on; frame 7
        // turns on its reflection, and by frame 13 the paint is on too.
        Assert.Contains("reflections 000000000 paint []", Program.Run(select, 6, KeyCode.RightArrow));
        Assert.Contains("reflections 010000000 paint []", Program.Run(select, 1));
        Assert.Contains("reflections 010000000 paint [Diablo]", Program.Run(select, 6));
    }

    [Fact]
    public void Job9_Car3SetsThePaintFirstAndTheReflectionSecond()
    {
        var select = Load(2);
        Assert.Contains("reflections 001000000 paint [Viper]", Program.Run(select, 60));
        // From car 2 the order is reversed: the Viper paint goes first, frame 7 swaps the
        // reflection for the RogueV6 paint, and reflection 3 comes by frame 13.
        Assert.Contains("reflections 001000000 paint []", Program.Run(select, 6, KeyCode.RightArrow));
        Assert.Contains("reflections 000000000 paint [RogueV6]", Program.Run(select, 1));
        Assert.Contains("reflections 000100000 paint [RogueV6]", Program.Run(select, 6));
    }

    [Fact]
    public void Job9_EachCarHasOnlyItsOwnReflectionAndPaint()
    {
        // Only cars 1 to 3 have a paint script, so the list is empty for the rest.
        var paint = new[] {"", "Diablo", "Viper", "RogueV6", "", "", "", "", ""};
        var select = Load(null);
        for (var car = 0; car < 9; car++)
        {
            var reflections = string.Concat(Enumerable.Range(0, 9).Select(flat => flat == car ? 1 : 0));
            Assert.Contains("reflections " + reflections + " paint [" + paint[car] + "]", Program.Run(select, 60));
            // A one-frame press; the next pass's 60 frames give the 0.1 s and 0.2 s delays time to
            // finish.
            Program.Run(select, 1, KeyCode.RightArrow);
        }
    }
}
