/*
 * Draws a dinosaur selection screen with Unity's immediate-mode GUI: a background, a title, back
 * and race buttons, an image box, name and stat labels with sliders, and up and down buttons that
 * move a clamped startIndex. Reset gives each of the fourteen controls its layout and text.
 * Initialize then calls OnReset on each control with its enum name. Awake runs these two in that
 * order so no slot is null when OnReset runs. OnGUI re-runs Initialize on every pass before
 * drawing, and reports the back and race buttons through jobDoneDel as BACK or SUCCESS.
 */
using UnityEngine;

/// <summary>
/// Lets this script's Unity callbacks also run in the editor, so the layout can be drawn without
/// entering play mode.
/// </summary>
[ExecuteInEditMode()]
public class DinoSelection:childGUIBase {
    // unity side
    private GUIStyle backGroundStyle = new GUIStyle();
    public GUISkin gSkin;
    public Texture2D backdrop;
    /// <summary>
    /// The enum values double as array indices, so they must stay contiguous from zero; Initialize
    /// casts each index back to the enum and passes its name to OnReset, and a gap would pass a
    /// number instead of a name.
    /// </summary>
    private enum ControlsEnum { // so u can always find the index numbner from Enum
        BACKGROUND = 0,      // plain/no image texture

        LABLE_TITLE = 1,

        BUTTON_UP = 2,
        BUTTON_DOWN = 3,
        BUTTON_BACK = 4,

        BOX_DINO_IMAGE = 5,

        LABLE_DINO_NAME = 6,
        LABLE_SPEED = 7,
        LABLE_ACCELERATION = 8,
        LABLE_AGILITY = 9,

        SLIDER_SPEED = 10,
        SLIDER_ACCELERATION = 11,
        SLIDER_AGILITY = 12,

        BUTTON_RACE = 13,

        /// <summary>
        /// One past the last control, so it sizes the controls array at 14 slots for indices 0
        /// through 13; a new control goes before it, and this count then rises by one.
        /// </summary>
        CONTROLS_COUNT = 14
    };

    /// <summary>
    /// Reset replaces any null slot with a new ControlBase before Initialize loops over the array.
    /// </summary>
    public ControlBase[] controls = new ControlBase[(int)ControlsEnum.CONTROLS_COUNT];

    /// <summary>
    /// OnGUI draws nothing while this is false; Initialize sets it back to true.
    /// </summary>
    bool showGUI = true;

    /// <summary>
    /// Scroll position moved by the up and down buttons and kept between 0 and dinoCount -
    /// showAmount; with the defaults of 3 and 1, it ranges from 0 to 2.
    /// </summary>
    public int startIndex;
    public int showAmount = 1;
    public int dinoCount = 3;

    /// <summary>
    /// Applies the backdrop only when it is assigned, so a missing texture falls back to the
    /// current one.
    /// </summary>
    void Initialize() {
        if(backdrop != null) {
            backGroundStyle.normal.background = backdrop;
        }

        // Every slot must already be non-null, which is why Awake calls Reset first; e.ToString()
        // gives the member name, such as "BUTTON_UP" for index 2.
        for(int i = 0; i < controls.Length; i++) {
            ControlsEnum e = (ControlsEnum)i;
            controls[i].OnReset(e.ToString());
        }

        showGUI = true;
    }

    /// <summary>
    /// Creates controls only for null slots, so existing objects are kept, then overwrites their
    /// rectRatio and, for labels and buttons, their text; the slider and image box entries get no
    /// text here.
    /// </summary>
    void Reset() {
       for (int i = 0; i < controls.Length; i++) {
            if(controls[i] == null) {
                controls[i] = new ControlBase();
            }
        }

        controls[(int)(ControlsEnum.BACKGROUND)].rectRatio.x = 50;
        controls[(int)(ControlsEnum.BACKGROUND)].rectRatio.y = 50;
        controls[(int)(ControlsEnum.BACKGROUND)].rectRatio.width = 100;
        controls[(int)(ControlsEnum.BACKGROUND)].rectRatio.height = 100;
        controls[(int)(ControlsEnum.LABLE_TITLE)].rectRatio.x = 50;
        controls[(int)(ControlsEnum.LABLE_TITLE)].rectRatio.y = 8;
        controls[(int)(ControlsEnum.LABLE_TITLE)].rectRatio.width = 15;
        controls[(int)(ControlsEnum.LABLE_TITLE)].rectRatio.height = 4;
        controls[(int)(ControlsEnum.LABLE_TITLE)].text = "Select your race track";


        controls[(int)(ControlsEnum.BUTTON_UP)].rectRatio.x = 50;
        controls[(int)(ControlsEnum.BUTTON_UP)].rectRatio.y = 15;
        controls[(int)(ControlsEnum.BUTTON_UP)].rectRatio.width = 5;
        controls[(int)(ControlsEnum.BUTTON_UP)].rectRatio.height = 5;
        controls[(int)(ControlsEnum.BUTTON_UP)].text = "up";
        controls[(int)(ControlsEnum.BUTTON_DOWN)].rectRatio.x = 50;
        controls[(int)(ControlsEnum.BUTTON_DOWN)].rectRatio.y = 95;
        controls[(int)(ControlsEnum.BUTTON_DOWN)].rectRatio.width = 8;
        controls[(int)(ControlsEnum.BUTTON_DOWN)].rectRatio.height = 5;
        controls[(int)(ControlsEnum.BUTTON_DOWN)].text = "Down";

        controls[(int)(ControlsEnum.BUTTON_BACK)].rectRatio.x = 5;
        controls[(int)(ControlsEnum.BUTTON_BACK)].rectRatio.y = 95;
        controls[(int)(ControlsEnum.BUTTON_BACK)].rectRatio.width = 5;
        controls[(int)(ControlsEnum.BUTTON_BACK)].rectRatio.height = 5;
        controls[(int)(ControlsEnum.BUTTON_BACK)].text = "Back";

        // dino image
        controls[(int)(ControlsEnum.BOX_DINO_IMAGE)].rectRatio.x = 28;
        controls[(int)(ControlsEnum.BOX_DINO_IMAGE)].rectRatio.y = 50;
        controls[(int)(ControlsEnum.BOX_DINO_IMAGE)].rectRatio.width = 43;
        controls[(int)(ControlsEnum.BOX_DINO_IMAGE)].rectRatio.height = 55;
                

        controls[(int)(ControlsEnum.BUTTON_RACE)].rectRatio.x = 90;
        controls[(int)(ControlsEnum.BUTTON_RACE)].rectRatio.y = 95;
        controls[(int)(ControlsEnum.BUTTON_RACE)].rectRatio.width = 10;
        controls[(int)(ControlsEnum.BUTTON_RACE)].rectRatio.height = 5;
        controls[(int)(ControlsEnum.BUTTON_RACE)].text = "Race";
   
        controls[(int)(ControlsEnum.LABLE_DINO_NAME)].rectRatio.x = 68;
        controls[(int)(ControlsEnum.LABLE_DINO_NAME)].rectRatio.y = 30;
        controls[(int)(ControlsEnum.LABLE_DINO_NAME)].rectRatio.width = 10;
        controls[(int)(ControlsEnum.LABLE_DINO_NAME)].rectRatio.height = 5;
        controls[(int)(ControlsEnum.LABLE_DINO_NAME)].text = "DINO Name";
        controls[(int)(ControlsEnum.LABLE_SPEED)].rectRatio.x = 65;
        controls[(int)(ControlsEnum.LABLE_SPEED)].rectRatio.y = 40;
        controls[(int)(ControlsEnum.LABLE_SPEED)].rectRatio.width = 10;
        controls[(int)(ControlsEnum.LABLE_SPEED)].rectRatio.height = 5;
        controls[(int)(ControlsEnum.LABLE_SPEED)].text = "Speed";
        controls[(int)(ControlsEnum.LABLE_ACCELERATION)].rectRatio.x = 65;
        controls[(int)(ControlsEnum.LABLE_ACCELERATION)].rectRatio.y = 48;
        controls[(int)(ControlsEnum.LABLE_ACCELERATION)].rectRatio.width = 10;
        controls[(int)(ControlsEnum.LABLE_ACCELERATION)].rectRatio.height = 5;
        controls[(int)(ControlsEnum.LABLE_ACCELERATION)].text = "Acceleration";
        controls[(int)(ControlsEnum.LABLE_AGILITY)].rectRatio.x = 65;
        controls[(int)(ControlsEnum.LABLE_AGILITY)].rectRatio.y = 56;
        controls[(int)(ControlsEnum.LABLE_AGILITY)].rectRatio.width = 10;
        controls[(int)(ControlsEnum.LABLE_AGILITY)].rectRatio.height = 5;
        controls[(int)(ControlsEnum.LABLE_AGILITY)].text = "Agility";
        
        controls[(int)(ControlsEnum.SLIDER_SPEED)].rectRatio.x = 80;
        controls[(int)(ControlsEnum.SLIDER_SPEED)].rectRatio.y = 40;
        controls[(int)(ControlsEnum.SLIDER_SPEED)].rectRatio.width = 15;
        controls[(int)(ControlsEnum.SLIDER_SPEED)].rectRatio.height = 5;

        controls[(int)(ControlsEnum.SLIDER_ACCELERATION)].rectRatio.x = 80;
        controls[(int)(ControlsEnum.SLIDER_ACCELERATION)].rectRatio.y = 48;
        controls[(int)(ControlsEnum.SLIDER_ACCELERATION)].rectRatio.width = 15;
        controls[(int)(ControlsEnum.SLIDER_ACCELERATION)].rectRatio.height = 5;

        controls[(int)(ControlsEnum.SLIDER_AGILITY)].rectRatio.x = 80;
        controls[(int)(ControlsEnum.SLIDER_AGILITY)].rectRatio.y = 56;
        controls[(int)(ControlsEnum.SLIDER_AGILITY)].rectRatio.width = 15;
        controls[(int)(ControlsEnum.SLIDER_AGILITY)].rectRatio.height = 5;
    }    


    /*================================================= unity functions */

    void Awake() {
        // Reset must come first, because Initialize calls OnReset on every slot and a null one
        // would throw.
        Reset();
        Initialize();
    }

    // Use this for initialization
    void Start () {
        // Repeats the setup from Awake; OnGUI also calls Initialize on each pass.
        Initialize();
    }
    
    // Update is called once per frame
    void Update () {

    }


    void OnGUI() {
        // begin show gui
        
        if( showGUI == false ) {
            return;
        }
        
        // set the skin we made in game engine; GUI.skin may only be set during OnGUI.
        if(gSkin != null) {
            GUI.skin = gSkin; // reference it here
        }

        // Initialize runs on every OnGUI pass, so the backdrop and each control's OnReset are
        // reapplied before anything is drawn.
        Initialize();

        // Drawn first so the later controls paint over it, since IMGUI draws in call order.
        GUI.Box(controls[(int)ControlsEnum.BACKGROUND].rect, string.Empty, backGroundStyle);
        GUI.Label(controls[(int)ControlsEnum.LABLE_TITLE].rect, controls[(int)ControlsEnum.LABLE_TITLE].text);
        
        
        // GUI.Button returns true on the pass where it is clicked, so the callback fires once per
        // click; the null check skips it when no listener is set.
        if(GUI.Button(controls[(int)(ControlsEnum.BUTTON_BACK)].rect , controls[(int)(ControlsEnum.BUTTON_BACK)].text)) {
                if(jobDoneDel != null){
                    jobDoneDel(this, GUI_RESULT.BACK);
                }
        }
        // Race reports SUCCESS through the same callback, letting the listener tell it apart from
        // BACK.
        if(GUI.Button(controls[(int)(ControlsEnum.BUTTON_RACE)].rect , controls[(int)(ControlsEnum.BUTTON_RACE)].text)) {
                if(jobDoneDel != null){
                    jobDoneDel(this, GUI_RESULT.SUCCESS);
                }
        }

        GUI.Box(controls[(int)(ControlsEnum.BOX_DINO_IMAGE)].rect , controls[(int)(ControlsEnum.BOX_DINO_IMAGE)].text);

        GUI.Label(controls[(int)(ControlsEnum.LABLE_DINO_NAME)].rect , controls[(int)(ControlsEnum.LABLE_DINO_NAME)].text);
    
        GUI.Label(controls[(int)(ControlsEnum.LABLE_SPEED)].rect , controls[(int)(ControlsEnum.LABLE_SPEED)].text);
    
        GUI.Label(controls[(int)(ControlsEnum.LABLE_ACCELERATION)].rect , controls[(int)(ControlsEnum.LABLE_ACCELERATION)].text);

        GUI.Label(controls[(int)(ControlsEnum.LABLE_AGILITY)].rect , controls[(int)(ControlsEnum.LABLE_AGILITY)].text);

        // Each slider is drawn at a fixed value of 10 within a range of 0 to 100 on every pass.
        GUI.HorizontalSlider(controls[(int)(ControlsEnum.SLIDER_SPEED)].rect , 10.0f , 0 , 100);
        GUI.HorizontalSlider(controls[(int)(ControlsEnum.SLIDER_ACCELERATION)].rect , 10.0f , 0 , 100);
        GUI.HorizontalSlider(controls[(int)(ControlsEnum.SLIDER_AGILITY)].rect , 10.0f , 0 , 100);

        // The scroll buttons appear only when there are more entries than showAmount; with
        // dinoCount 1 and showAmount 1, neither is drawn.
        if (dinoCount > showAmount){
            if(GUI.Button(controls[(int)(ControlsEnum.BUTTON_UP)].rect , controls[(int)(ControlsEnum.BUTTON_UP)].text)) {
                startIndex--;

                // Keeps Up from going below the first entry: at 0, a press gives -1, which is set
                // back to 0.
                if(startIndex < 0) {
                    startIndex = 0; 
                }
            }
            if(GUI.Button(controls[(int)(ControlsEnum.BUTTON_DOWN)].rect , controls[(int)(ControlsEnum.BUTTON_DOWN)].text)) {
                startIndex++; 
                
                // Clamps to the last full window: with dinoCount 3 and showAmount 1, pressing at 1
                // gives 2, and 2 + 1 >= 3 resets it to 3 - 1, which is 2 again; pressing at 2
                // gives 3, which is pulled back to 2.
                if(startIndex + showAmount >= dinoCount)  {
                    startIndex = dinoCount - showAmount; 
                }
            }
        }
    }
}
