/*
 * Runs a selection camera over the entries of LookObjects. The camera turns toward the entry at
 * index CarNum1 and moves to an x position of ten units per index. The arrow keys step through the
 * entries, wrapping at both ends. After each change, ManageCarColorScripts restarts and switches
 * on only that entry's reflection script, and for three entries a color script, after short waits.
 * The Up arrow, or a stored preference above 8 at start, hands control to SelectCarToDrive2.
 * Return stores the index in PlayerPrefs and enables the menu GUI.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SelectCarToDrive1 : MonoBehaviour
{
    public Transform[] LookObjects;
    public Vector3 offset;
    /// <summary>
    /// Index of the current entry in LookObjects, kept between 0 and MaxCar by the step methods; it
    /// is also the value that Return writes to selectedCarPref.
    /// </summary>
    private int CarNum1;
    private int MaxCar;
    private Transform target;
    public float damping;
    public GameObject[] FlatCylinders;
    private MirrorReflection flatCylinderScript0;
    private MirrorReflection flatCylinderScript1;
    private MirrorReflection flatCylinderScript2;
    private MirrorReflection flatCylinderScript3;
    private MirrorReflection flatCylinderScript4;
    private MirrorReflection flatCylinderScript5;
    private MirrorReflection flatCylinderScript6;
    private MirrorReflection flatCylinderScript7;
    private MirrorReflection flatCylinderScript8;
    private Transform myTransform;
    private OrbitCamController orbitCamController;
    private SelectCarToDrive2 selectCarToDrive2;
    /// <summary>
    /// Target x position for the camera, set to CarNum1 times 10 after each step; for example,
    /// index 3 gives x = 30.
    /// </summary>
    private int currentCamPos;
    private int currentCamMaxPos;
    public SelectMenuGUI selectMenuGUI;
    public SceneSelect sceneSelect;
    public RaceOptions raceOptions;
    public EliminationOptions eliminationOptions;
    public GameObject rogueBody;
    private CarColorRogueV6 carColorRogueV6;
    public GameObject viperBody;
    private CarColorViper carColorViper;
    public GameObject diabloBody;
    private CarColorDiablo carColorDiablo;
    public GUIText enterToSelect;
    public GUISkin selCarSkin;
    private int selectedCarPref;
    /// <summary>
    /// Flipped by the O key; it only decides whether the next O press turns the color scripts off
    /// or restarts them.
    /// </summary>
    private bool GameSettingsGUIEnabled;
    /// <summary>
    /// Handle of the ManageCarColorScripts run now in progress, kept so that run can be stopped
    /// before a new one starts.
    /// </summary>
    private Coroutine carColorScriptsRun;

    public void OnEnable()
    {
        myTransform = transform;
        selectedCarPref = PlayerPrefs.GetInt("selectedCarPref", 0);
        orbitCamController = (OrbitCamController) gameObject.GetComponent(typeof(OrbitCamController));
        selectCarToDrive2 = (SelectCarToDrive2) gameObject.GetComponent(typeof(SelectCarToDrive2));
        carColorRogueV6 = (CarColorRogueV6) rogueBody.GetComponent(typeof(CarColorRogueV6));
        carColorViper = (CarColorViper) viperBody.GetComponent(typeof(CarColorViper));
        carColorDiablo = (CarColorDiablo) diabloBody.GetComponent(typeof(CarColorDiablo));
        // FlatCylinders must hold at least nine entries, indexes 0 to 8, or these lookups fail
        // before the rest of OnEnable runs.
        flatCylinderScript0 = (MirrorReflection) FlatCylinders[0].GetComponent(typeof(MirrorReflection));
        flatCylinderScript1 = (MirrorReflection) FlatCylinders[1].GetComponent(typeof(MirrorReflection));
        flatCylinderScript2 = (MirrorReflection) FlatCylinders[2].GetComponent(typeof(MirrorReflection));
        flatCylinderScript3 = (MirrorReflection) FlatCylinders[3].GetComponent(typeof(MirrorReflection));
        flatCylinderScript4 = (MirrorReflection) FlatCylinders[4].GetComponent(typeof(MirrorReflection));
        flatCylinderScript5 = (MirrorReflection) FlatCylinders[5].GetComponent(typeof(MirrorReflection));
        flatCylinderScript6 = (MirrorReflection) FlatCylinders[6].GetComponent(typeof(MirrorReflection));
        flatCylinderScript7 = (MirrorReflection) FlatCylinders[7].GetComponent(typeof(MirrorReflection));
        flatCylinderScript8 = (MirrorReflection) FlatCylinders[8].GetComponent(typeof(MirrorReflection));
        // Only stored values 0 to 8 are copied; any other value leaves CarNum1 as it was, which is
        // 0 on the first enable.
        if (selectedCarPref == 0)
        {
            CarNum1 = 0;
        }
        else if (selectedCarPref == 1)
        {
            CarNum1 = 1;
        }
        else if (selectedCarPref == 2)
        {
            CarNum1 = 2;
        }
        else if (selectedCarPref == 3)
        {
            CarNum1 = 3;
        }
        else if (selectedCarPref == 4)
        {
            CarNum1 = 4;
        }
        else if (selectedCarPref == 5)
        {
            CarNum1 = 5;
        }
        else if (selectedCarPref == 6)
        {
            CarNum1 = 6;
        }
        else if (selectedCarPref == 7)
        {
            CarNum1 = 7;
        }
        else if (selectedCarPref == 8)
        {
            CarNum1 = 8;
        }
        currentCamPos = CarNum1 * 10;
        // With nine entries in LookObjects, MaxCar is 8 and currentCamMaxPos is 80, the position
        // used when stepping back from index 0.
        MaxCar = LookObjects.Length - 1;
        currentCamMaxPos = MaxCar * 10;
        carColorScriptsRun = StartCoroutine(ManageCarColorScripts());
        // Freezing rotation keeps physics from turning the object while LateUpdate sets its
        // rotation each frame.
        if (rigidbody)
        {
            rigidbody.freezeRotation = true;
        }
    }

    public IEnumerator Start()
    {
        // The waits in the run started by OnEnable add up to at most 0.2 seconds, so that run has
        // finished before the handover below turns the color scripts off.
        yield return new WaitForSeconds(0.5f);
        // A stored value above 8 passes control to SelectCarToDrive2 in the same way as the Up
        // arrow in LateUpdate.
        if (selectedCarPref > 8)
        {
            DisableCarColorScripts();
            ManageGuiScripts();
            selectCarToDrive2.enabled = true;
            enabled = false;
        }
    }

    public virtual void DisableFlatCylinderScripts()
    {
        flatCylinderScript0.enabled = false;
        flatCylinderScript1.enabled = false;
        flatCylinderScript2.enabled = false;
        flatCylinderScript3.enabled = false;
        flatCylinderScript4.enabled = false;
        flatCylinderScript5.enabled = false;
        flatCylinderScript6.enabled = false;
        flatCylinderScript7.enabled = false;
        flatCylinderScript8.enabled = false;
    }

    public virtual void DisableCarColorScripts()
    {
        carColorRogueV6.enabled = false;
        carColorViper.enabled = false;
        carColorDiablo.enabled = false;
    }

    /// <summary>
    /// Each branch switches every reflection script off, waits 0.1 seconds, then enables only the
    /// one for CarNum1. Indexes 1, 2 and 3 also enable one color script after a second 0.1-second
    /// wait, and an index above 8 changes nothing.
    /// </summary>
    public virtual IEnumerator ManageCarColorScripts()
    {
        // The branch is chosen from CarNum1 when the run starts. A new run stops the one before it,
        // so an earlier car's scripts are not switched on after its waits.
        if (CarNum1 == 0)
        {
            DisableFlatCylinderScripts();
            yield return new WaitForSeconds(0.1f);
            flatCylinderScript0.enabled = true;
            DisableCarColorScripts();
        }
        else if (CarNum1 == 1)
        {
            DisableFlatCylinderScripts();
            yield return new WaitForSeconds(0.1f);
            flatCylinderScript1.enabled = true;
            DisableCarColorScripts();
            yield return new WaitForSeconds(0.1f);
            carColorDiablo.enabled = true;
        }
        else if (CarNum1 == 2)
        {
            DisableFlatCylinderScripts();
            yield return new WaitForSeconds(0.1f);
            flatCylinderScript2.enabled = true;
            DisableCarColorScripts();
            yield return new WaitForSeconds(0.1f);
            carColorViper.enabled = true;
        }
        else if (CarNum1 == 3)
        {
            // Here the color script is handled before the reflection script, so the reflection
            // comes on about 0.2 seconds after the step instead of 0.1.
            DisableCarColorScripts();
            yield return new WaitForSeconds(0.1f);
            carColorRogueV6.enabled = true;
            DisableFlatCylinderScripts();
            yield return new WaitForSeconds(0.1f);
            flatCylinderScript3.enabled = true;
        }
        else if (CarNum1 == 4)
        {
            DisableFlatCylinderScripts();
            yield return new WaitForSeconds(0.1f);
            flatCylinderScript4.enabled = true;
            DisableCarColorScripts();
        }
        else if (CarNum1 == 5)
        {
            DisableFlatCylinderScripts();
            yield return new WaitForSeconds(0.1f);
            flatCylinderScript5.enabled = true;
            DisableCarColorScripts();
        }
        else if (CarNum1 == 6)
        {
            DisableFlatCylinderScripts();
            yield return new WaitForSeconds(0.1f);
            flatCylinderScript6.enabled = true;
            DisableCarColorScripts();
        }
        else if (CarNum1 == 7)
        {
            DisableFlatCylinderScripts();
            yield return new WaitForSeconds(0.1f);
            flatCylinderScript7.enabled = true;
            DisableCarColorScripts();
        }
        else if (CarNum1 == 8)
        {
            DisableFlatCylinderScripts();
            yield return new WaitForSeconds(0.1f);
            flatCylinderScript8.enabled = true;
            DisableCarColorScripts();
        }
    }

    public virtual void LateUpdate()
    {
        // CarNum1 indexes LookObjects directly, so it must stay within 0 to MaxCar.
        target = LookObjects[CarNum1];
        if (target)
        {
            var rotation = Quaternion.LookRotation(target.position + offset - myTransform.position);
            // The Slerp fraction is Time.deltaTime times damping. With damping 1 at 60 frames per
            // second, each frame covers about 1/60 of the remaining angle, so the turn slows as it
            // nears the target.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, Time.deltaTime*damping);
        }
        // A new MoveFromToPosition coroutine toward (currentCamPos, 1.8, -5) with 3.0 is started
        // every frame from the current position, so the goal follows currentCamPos as soon as it
        // changes.
        StartCoroutine(orbitCamController.MoveFromToPosition(myTransform.position,
            new Vector3(currentCamPos, 1.8f, -5), 3.0f));
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            SmoothLookAtNextCar();
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            SmoothLookAtPreviousCar();
        }
        // Turns off the color scripts, closes the menus and shows the prompt, then enables
        // SelectCarToDrive2 and disables this component so its input handling stops.
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            DisableCarColorScripts();
            ManageGuiScripts();
            selectCarToDrive2.enabled = true;
            enabled = false;
        }
        // Saves the index so the next OnEnable starts on this entry, then enables the menu GUI and
        // hides the prompt.
        if (Input.GetKeyUp(KeyCode.Return))
        {
            DisableCarColorScripts();
            PlayerPrefs.SetInt("selectedCarPref", CarNum1);
            selectMenuGUI.enabled = true;
            enterToSelect.gameObject.SetActive(false);
        }
        // Opening the settings state turns the color scripts off; closing it restarts
        // ManageCarColorScripts for the current index to bring them back.
        if (Input.GetKeyUp(KeyCode.O))
        {
            if (!GameSettingsGUIEnabled)
            {
                GameSettingsGUIEnabled = true;
                DisableCarColorScripts();
            }
            else
            {
                GameSettingsGUIEnabled = false;
                StopCoroutine(carColorScriptsRun);
                carColorScriptsRun = StartCoroutine(ManageCarColorScripts());
            }
        }
    }

    /// <summary>
    /// Each step and each handover calls this, so any open menu is closed and the prompt is shown
    /// again whenever the selection changes.
    /// </summary>
    public virtual void ManageGuiScripts()
    {
        selectMenuGUI.enabled = false;
        sceneSelect.enabled = false;
        raceOptions.enabled = false;
        eliminationOptions.enabled = false;
        enterToSelect.gameObject.SetActive(true);
    }

    public virtual void SmoothLookAtNextCar()
    {
        // Wraps from the last index to 0. For example, with MaxCar 8, index 8 goes to 0 with
        // position 0, and index 3 goes to 4 with position 40.
        if (CarNum1 == MaxCar)
        {
            CarNum1 = 0;
            currentCamPos = 0;
        }
        else
        {
            CarNum1++;
            currentCamPos = CarNum1 * 10;
        }
        ManageGuiScripts();
        StopCoroutine(carColorScriptsRun);
        carColorScriptsRun = StartCoroutine(ManageCarColorScripts());
    }

    public virtual void SmoothLookAtPreviousCar()
    {
        // Wraps from 0 to MaxCar, using currentCamMaxPos, which equals MaxCar times 10 once
        // OnEnable has run.
        if (CarNum1 == 0)
        {
            CarNum1 = MaxCar;
            currentCamPos = currentCamMaxPos;
        }
        else
        {
            CarNum1--;
            currentCamPos = CarNum1 * 10;
        }
        ManageGuiScripts();
        StopCoroutine(carColorScriptsRun);
        carColorScriptsRun = StartCoroutine(ManageCarColorScripts());
    }

    /// <summary>
    /// These defaults hold only until OnEnable replaces MaxCar and currentCamMaxPos from
    /// LookObjects. Because damping is public, a value saved on the object replaces 1.
    /// </summary>
    public SelectCarToDrive1()
    {
        MaxCar = 1;
        damping = 1;
        currentCamMaxPos = 10;
    }
}
