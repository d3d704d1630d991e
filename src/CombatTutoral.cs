/*
 * Runs an optional step-by-step combat tutorial on top of the combat window. BeginTutorial stores
 * the two engine references, hides every panel and asks a yes/no question. Declining, or
 * finishing, goes through TutorialNo, which re-enables the combat window, sets the combat phase
 * and deactivates this object. Accepting shows the command buttons grayed out with panel P1, and
 * Update then advances one panel per key or click. Each Part method hides all panels, sets one
 * button back to white, shows the next panel and restarts a half-second delay. Part9 restores the
 * colors and hides the buttons, and Part10 ends the tutorial.
 */
using UnityEngine;

public class CombatTutoral : MonoBehaviour
{
    public CombatEngine Ptr_CombatEngine;
    public MapEngine Ptr_MapEngine;
    
    public GameObject Btn_Info;
    public GameObject Btn_Defend;
    public GameObject Btn_Flee;
    public GameObject Btn_Cancel;
    public GameObject Btn_Auto;
    public GameObject Btn_Spell;
    public GameObject Btn_Item;
    public GameObject Btn_Confirm;

    public GameObject P1;
    public GameObject P2;
    public GameObject P3;
    public GameObject P4;
    public GameObject P5;
    public GameObject P6;
    public GameObject P7;
    public GameObject P8;
    public GameObject P9;

    /// <summary>
    /// Gates Update. Only TutorialYes sets it and only TutorialNo clears it, so input is ignored
    /// while the yes/no question is open.
    /// </summary>
    private bool isactive;
    /// <summary>
    /// Seconds to wait before the next input counts. Input.anyKey stays true while a key is held,
    /// so without this wait one press would pass a panel on every frame. At 60 frames per second,
    /// 0.5 gives about 30 frames of pause.
    /// </summary>
    private float delaybuffer = 0.5f;

	/// <summary>
	/// Must run before the other public methods, since they use the two engine references stored
	/// here.
	/// </summary>
	public void BeginTutorial(GameObject Ptr_ME, CombatEngine Ptr_CE)
    {
        Ptr_CombatEngine = Ptr_CE;
        Ptr_MapEngine = Ptr_ME.GetComponent<MapEngine>();
        // Clears any panel left visible from an earlier run before the question appears.
        HideAll();

        Ptr_MapEngine.SetWindowEnabled(Ptr_MapEngine.Window_Combat, true, false);
        Ptr_MapEngine.Window_YesNo.GetComponent<YesNoWindow>().Load("显示战斗教程？", TutorialYes, TutorialNo);

        // Turns on the Button component of each of the nine panels.
        P1.GetComponent<UnityEngine.UI.Button>().enabled = true;
        P2.GetComponent<UnityEngine.UI.Button>().enabled = true;
        P3.GetComponent<UnityEngine.UI.Button>().enabled = true;
        P4.GetComponent<UnityEngine.UI.Button>().enabled = true;
        P5.GetComponent<UnityEngine.UI.Button>().enabled = true;
        P6.GetComponent<UnityEngine.UI.Button>().enabled = true;
        P7.GetComponent<UnityEngine.UI.Button>().enabled = true;
        P8.GetComponent<UnityEngine.UI.Button>().enabled = true;
        P9.GetComponent<UnityEngine.UI.Button>().enabled = true;
    }

    void Update()
    {
        if (isactive == false) { return; }

        if (delaybuffer > 0)
        {
            delaybuffer -= Time.deltaTime;
            // Clamps to exactly zero so a negative leftover cannot carry into the next step's
            // countdown.
            if (delaybuffer < 0) { delaybuffer = 0; }
            return;
        }

        if (Input.anyKey)
        {
            // Panels are checked in order and only the first active one advances. Every Part
            // method calls HideAll first, so at most one panel is active at a time. If none is
            // active, the press does nothing.
            if (P1.activeSelf) { Part2(); }
            else if (P2.activeSelf) { Part3(); }
            else if (P3.activeSelf) { Part4(); }
            else if (P4.activeSelf) { Part5(); }
            else if (P5.activeSelf) { Part6(); }
            else if (P6.activeSelf) { Part7(); }
            else if (P7.activeSelf) { Part8(); }
            else if (P8.activeSelf) { Part9(); }
            else if (P9.activeSelf) { Part10(); }
            return;
        }
    }

    public void TutorialYes()
    {
        HideAll();

        Ptr_CombatEngine.HideAllButtons();
        Ptr_CombatEngine.Btn_Info.SetActive(true);
        Ptr_CombatEngine.Btn_Defend.SetActive(true);
        Ptr_CombatEngine.Btn_Run.SetActive(true);
        Ptr_CombatEngine.Btn_Auto.SetActive(true);
        Ptr_CombatEngine.Btn_Spell.SetActive(true);
        Ptr_CombatEngine.Btn_Item.SetActive(true);
        Ptr_CombatEngine.Btn_Options.SetActive(true);
        // All buttons start at half brightness; each later part sets one button back to white.
        Ptr_CombatEngine.SetColorAllButtons(new Color(0.5f, 0.5f, 0.5f, 1.0f));

        P1.SetActive(true);
        Ptr_CombatEngine.Ptr_Message.SetActive(true);
        Ptr_CombatEngine.Ptr_Message.GetComponent<CombatMessage>().SetMessage("点击继续……", new Color(1, 1, 0.5f, 1));

        isactive = true;
        // Restarts the delay so the click that answered the question does not also skip past P1.
        delaybuffer = 0.5f;
    }

    public void TutorialNo()
    {
        // Unlike the call in BeginTutorial, the last argument here is true.
        Ptr_MapEngine.SetWindowEnabled(Ptr_MapEngine.Window_Combat, true, true);
        Ptr_CombatEngine.SetPhase(3, -1);
        // Deactivating this object stops Update calls until it is activated again.
        this.gameObject.SetActive(false);
        isactive = false;
    }

    void HideAll()
    {
        P1.SetActive(false);
        P2.SetActive(false);
        P3.SetActive(false);
        P4.SetActive(false);
        P5.SetActive(false);
        P6.SetActive(false);
        P7.SetActive(false);
        P8.SetActive(false);
        P9.SetActive(false);
    }

    public void Part2()
    {
        HideAll();
        Ptr_CombatEngine.Btn_Info.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);

        P2.SetActive(true);
        Ptr_MapEngine.Sound.Play(12);
        delaybuffer = 0.5f;
    }

    public void Part3()
    {
        HideAll();
        // Regrays everything so only this step's button stands out. Part2 skips this because
        // TutorialYes already grayed all buttons.
        Ptr_CombatEngine.SetColorAllButtons(new Color(0.5f, 0.5f, 0.5f, 1.0f));
        Ptr_CombatEngine.Btn_Defend.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);

        P3.SetActive(true);
        Ptr_MapEngine.Sound.Play(12);
        delaybuffer = 0.5f;
    }

    public void Part4()
    {
        HideAll();
        Ptr_CombatEngine.SetColorAllButtons(new Color(0.5f, 0.5f, 0.5f, 1.0f));
        Ptr_CombatEngine.Btn_Run.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);

        P4.SetActive(true);
        Ptr_MapEngine.Sound.Play(12);
        delaybuffer = 0.5f;
    }

    public void Part5()
    {
        HideAll();
        Ptr_CombatEngine.SetColorAllButtons(new Color(0.5f, 0.5f, 0.5f, 1.0f));
        Ptr_CombatEngine.Btn_Options.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);

        P5.SetActive(true);
        Ptr_MapEngine.Sound.Play(12);
        delaybuffer = 0.5f;
    }

    public void Part6()
    {
        HideAll();
        Ptr_CombatEngine.SetColorAllButtons(new Color(0.5f, 0.5f, 0.5f, 1.0f));
        Ptr_CombatEngine.Btn_Auto.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);

        P6.SetActive(true);
        Ptr_MapEngine.Sound.Play(12);
        delaybuffer = 0.5f;
    }

    public void Part7()
    {
        HideAll();
        Ptr_CombatEngine.SetColorAllButtons(new Color(0.5f, 0.5f, 0.5f, 1.0f));
        Ptr_CombatEngine.Btn_Spell.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);

        P7.SetActive(true);
        Ptr_MapEngine.Sound.Play(12);
        delaybuffer = 0.5f;
    }

    public void Part8()
    {
        HideAll();
        Ptr_CombatEngine.SetColorAllButtons(new Color(0.5f, 0.5f, 0.5f, 1.0f));
        Ptr_CombatEngine.Btn_Item.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);

        P8.SetActive(true);
        Ptr_MapEngine.Sound.Play(12);
        delaybuffer = 0.5f;
    }

    public void Part9()
    {
        HideAll();
        // Resets the colors to white before hiding the buttons, so they are not left gray once
        // combat resumes.
        Ptr_CombatEngine.SetColorAllButtons(new Color(1, 1, 1, 1));
        Ptr_CombatEngine.HideAllButtons();

        P9.SetActive(true);
        Ptr_MapEngine.Sound.Play(12);
        delaybuffer = 0.5f;
    }

    public void Part10()
    {
        // Ends through the same path as declining the tutorial, then plays the sound.
        TutorialNo();
        Ptr_MapEngine.Sound.Play(12);
    }
}
