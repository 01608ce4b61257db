/*
 * Lays out, draws, animates and saves one immediate-mode GUI control whose pixel rect is derived
 * from a percentage rect. Each play-mode frame, Update finds the scene's CurvesManagerScr, starts
 * or advances the translate and scale animations on rectRatio, then calls OnReset to rebuild rect
 * from rectRatio. The Display methods are then called from OnGUI and draw with that rect. The
 * static selControl lets UpdateSelectedControl nudge one chosen control from keyboard input.
 * WriteToXML and ReadFromXML store layout and animation settings as attributes of one XML element.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using UnityEngine;


[System.Serializable]
public class ControlBase
{
	public string controlName = string.Empty;
	
	/// <summary>
	/// While true, OnTranslateInitialize and OnTranslateAnim return at once; it starts true and
	/// nothing in this class clears it.
	/// </summary>
	bool forceStopTransAnim = true;
	[HideInInspector]
	public Rect rect = new Rect(); // this is auto calculation according to rectRatio
	[HideInInspector]
	public GUIStyle style = new GUIStyle();
	[HideInInspector]
	private GUIStyle disableStyle = new GUIStyle();
	/// <summary>
	/// x and y are the control's centre and width and height its size, all as percentages of the
	/// screen; OnReset turns them into rect.
	/// </summary>
	public Rect rectRatio = new Rect(10f, 10f, 10f, 10f); // rectRatio set in point %
	public bool useRation = true;
	public string text = string.Empty;
	
	public bool enable = true;
	
    public bool show = true;
	
	[HideInInspector]
	public int focusIndex = -1;
	
	/// <summary>
	/// Cleared while a translation runs, so a start offset outside 0 to 100 is not clamped back on
	/// screen by OnReset.
	/// </summary>
	private bool clampPosition = true;
	private bool clampWidth = true;

	[HideInInspector]
	public bool useHover = true;
	public bool moveOnGUI = false;
	
	[HideInInspector]
	public bool isFocused = false;
	public bool useCurveToTranslate = true;
	public bool useCurveToScale = true;
	
	bool forceStopScaleAnim = false;
	[HideInInspector]
	public bool scaleAnimOnFocus = false;
	public bool translateAnim = false;
	public float translateXStart = 0f;
	public float translateYStart = 0f;
	/// <summary>
	/// Copied from translateAnim when animation starts; OnUpdateAnim steps the translation only
	/// while it is set, and it is cleared once both axes finish.
	/// </summary>
	bool transAnimOnStart;
	bool transXAnimDone = false;
	bool transYAnimDone = false;
	/// <summary>
	/// The rest position the translation returns to; 0 also means "not yet captured", so it is
	/// captured again on the next start.
	/// </summary>
	float transXInitial = 0f;
	float transYInitial = 0f;
	float transStartTime = 0f;
	
	public bool scaleAnim = false;
	public bool scaleAnimLoop = true;
	/// <summary>
	/// Set once rest sizes are captured; OnUpdateAnim clears it after restoring those sizes.
	/// </summary>
	bool scaleInitialized = false;
	float scaleXInitial = 0f;
	float scaleYInitial = 0f;
	float scaleStartTime = 0f;
	
	private CurvesManagerScr curvMng = null;
	
	/// <summary>
	/// Measured with realtimeSinceStartup, so the animation speed ignores Time.timeScale.
	/// </summary>
	private float realDelta; //update based on realTime
	private float lastRealTime;
	
	public ControlBase()
	{
	}
	
	// To set control normal rect
	public void Set(string cntName, float xVal, float yVal, float widthVal, float heightVal)
	{
		controlName = cntName;
		rect.x		= xVal;
		rect.y		= yVal;
		rect.width	= widthVal;
		rect.height	= heightVal;
	}
	
	//To set percentage
	public void SetRatio(string cntName, float xVal, float yVal, float widthVal, float heightVal)
	{
		controlName = cntName;
		rectRatio.x		= xVal;
		rectRatio.y		= yVal;
		rectRatio.width	= widthVal;
		rectRatio.height= heightVal;
		
		// Recalculates rect at once, so the new ratio applies before the next Update.
		OnReset();
	}
	
	// To set control normal rect
	public void Set(string cntName, Rect rec)
	{
		controlName = cntName;
		rect.Set(rec.x, rec.y, rec.width, rec.height);
	}
	
	// To set control normal rectangle and percentage rectangle
	public void Set(string cntName, Rect rec, Rect recRatio)
	{
		controlName = cntName;
		rect.Set(rec.x, rec.y, rec.width, rec.height);
		rectRatio.Set(recRatio.x, recRatio.y, recRatio.width, recRatio.height);
	}
	
	// cause control to use recalculate itself. Every time for display ,we recalculate Position and size
	// Use this when you change control rect or rectRatio
	public void OnReset()
	{
		// Takes over keyboard editing: the control that held it loses moveOnGUI, so only the
		// latest control to reset with the flag set stays selected.
		if(moveOnGUI == true)
		{
			if(selControl != null)
			{
				if(selControl != this)
				{
					selControl.moveOnGUI = false;
					selControl = this;
				}
			}
			else
			{
				selControl = this;
			}
		}
		
		if(useRation == true)
		{
			if(true == clampPosition)
			{
				rectRatio.x = Mathf.Clamp(rectRatio.x, 0f, 100f);
				rectRatio.y = Mathf.Clamp(rectRatio.y, 0f, 100f);
			}
			
			if(true == clampWidth)
			{
				rectRatio.width		= Mathf.Clamp(rectRatio.width , 0f, 100f);
				rectRatio.height	= Mathf.Clamp(rectRatio.height, 0f, 100f);
			}
			
			// Example on a 1920x1080 screen with rectRatio (50, 50, 20, 10): width 384, height
			// 108, x 960 - 192 = 768, y 540 - 54 = 486, so the control is centred.
			rect.width	= (Screen.width * rectRatio.width / 100f) ;
			rect.height	= (Screen.height * rectRatio.height / 100f) ;
			rect.x = (Screen.width * rectRatio.x / 100f) - (rect.width / 2f);
			rect.y = (Screen.height * rectRatio.y / 100f) - (rect.height / 2f);
		}
		
		if(style != null && style.normal.background != null)
		{
			disableStyle.normal.background = style.normal.background;
		}
	}
	
	//This is default button control
	// to use this set text
	public bool DisplayButtonText()
	{
		if(false == show)
		{
			return false;
		}
		if(enable == true)
		{
            // GUI.Button is true in the event in which a mouse click on the control is released.
            if (GUI.Button(rect, this.text))
            {
                return true;
            }
		}
        else
        {
			// Draw Disable Button
			GUI.Box(rect, this.text);
        }
		
		return false;
	}
	
	//This is style button control(use this when you want image button) with no text
	// to use this , set style
	public bool DisplayButtonStyle()
	{
		if(false == show)
		{
			return false;
		}
		if(enable == true)
		{
            if (GUI.Button(rect, string.Empty, style))
            {
				return true;
            }
			
			// Keyboard focus fires on Return key release, in the Repaint event only, as OnGUI runs
			// for several events a frame; the style is drawn as hovered only during Repaint so it
			// is not drawn twice per frame.
			if(isFocused == true)
			{
				bool hasPress = false;
				// A Return key release counts as a press only in the Repaint event.
				hasPress = Input.GetKeyUp(KeyCode.Return) && Event.current.type == EventType.Repaint;

				if(Event.current.type == EventType.Repaint && useHover == true)
				{
					style.Draw(rect, string.Empty, true, hasPress, false, true);
				}
				
				return hasPress;
			}
		}
		else
		{
			// Draw Disable Button
			GUI.Box(rect, string.Empty, disableStyle);
		}
		
		return false;
	}
	
	//This is style button control(use this when you want image button) with text
	// to use this , set style
	public bool DisplayButtonStyleText()
	{
		if(false == show)
		{
			return false;
		}
		if(enable == true)
		{
            if (GUI.Button(rect, this.text, style))
            {
				return true;
            }
			
			// Same keyboard-focus path as DisplayButtonStyle, but the hovered style is drawn with
			// the text.
			if(isFocused == true)
			{
				bool hasPress = false;
				hasPress = Input.GetKeyUp(KeyCode.Return) && Event.current.type == EventType.Repaint;
				if(Event.current.type == EventType.Repaint && useHover == true)
				{
					style.Draw(rect, text, true, hasPress, false, true);
				}
				
				return hasPress;
			}
		}
		else
		{
			// Draw Disable Button
			GUI.Box(rect, string.Empty, disableStyle);
		}
		
		return false;
	}
	
	
	// To use this, set style and text both
	//this is darw labe style	
	public void DisplayLableStyle()
	{
		GUI.Label(rect, this.text, style);
	}
	
	public void UpdateText(AppStrings strEnum)
	{
		// Replaces text with the localized string for the given key.
		TextList.GetString(strEnum, ref text);
	}
	
	// To rename control and Recalculate control
	public void OnReset(string cntName)
	{
		controlName = cntName;
		OnReset();
	}
	
	private void OnTranslateInitialize()
	{
		if(forceStopTransAnim == true)
		{
			return;
		}
		// The translation runs only if translateAnim was set when the animation started.
		transAnimOnStart = translateAnim;
		transXAnimDone = 
		transYAnimDone = true;
		// A start offset of 0 means the axis does not move, so no translation can begin from 0
		// percent.
		if(translateXStart != 0f)
		{
			transStartTime = Time.realtimeSinceStartup;
			transXAnimDone = false;
			
			if(transXInitial == 0f)
			{
				transXInitial = rectRatio.x;
			}
			rectRatio.x = translateXStart;
			clampPosition = false;
		}
		
		if(translateYStart != 0f)
		{
			transStartTime = Time.realtimeSinceStartup;
			transYAnimDone = false;
			
			if(transYInitial == 0f)
			{
				transYInitial = rectRatio.y;
			}
			rectRatio.y = translateYStart;
			clampPosition = false;
		}
		
		// Applies the start offset to rect for the first frame.
		OnReset();
	}
	
	private void OnTranslateAnim()
	{
		if(forceStopTransAnim == true)
		{
			return;
		}
		// Restores clamping and the final rect once both axes are back at rest.
		if(transXAnimDone == true && transYAnimDone == true)
		{
			clampPosition = true;
			transAnimOnStart = false;
			OnReset();
			
			return;
		}
		
		if(transXAnimDone == false)
		{
			if(useCurveToTranslate == true)
			{
				// Curve mode has two phases. While farther than diff from rest, the value moves
				// linearly at curveSpeed percent per second and transStartTime keeps being reset.
				// Inside diff, the position is rest plus the curve value at the time elapsed since
				// then, until duration runs out. At 60 fps a curveSpeed of 3.75 moves about 0.0625
				// percent a frame.
				if(Mathf.Abs(transXInitial - rectRatio.x) > curvMng.transX.diff)
				{
					float addSpeed = curvMng.transX.curveSpeed * realDelta;
					if(transXInitial < rectRatio.x)
					{
						addSpeed = -addSpeed;
					}
					rectRatio.x = rectRatio.x + addSpeed;
					transStartTime = Time.realtimeSinceStartup;
				}
				else if(transStartTime + curvMng.transX.duration > Time.realtimeSinceStartup)
				{
					// The curve's output is an offset from rest, so with the default linear curve
					// the control ends 1 percent past rest after one second.
					rectRatio.x = transXInitial + curvMng.transX.curve.Evaluate(Time.realtimeSinceStartup - transStartTime);
				}
				else
				{
					transXAnimDone = true;
				}
			}
			else
			{
				// Plain mode moves at speed percent per second and snaps to rest within 0.2
				// percent; with speed 15 at 60 fps each step is 0.25, which can cross rest, and
				// the next step turns back.
				if(Mathf.Abs(transXInitial - rectRatio.x) > 0.2f)
				{
					float addSpeed = curvMng.transX.speed * realDelta;
					if(transXInitial < rectRatio.x)
					{
						addSpeed = -addSpeed;
					}
					rectRatio.x = rectRatio.x + addSpeed;
				}
				else
				{
					rectRatio.x = transXInitial;
					transXAnimDone = true;
				}
			}
		}
		
		// The Y axis follows the same rules as X, with its own transY curve data.
		if(transYAnimDone == false)
		{
			if(useCurveToTranslate == true)
			{
				if(Mathf.Abs(transYInitial - rectRatio.y) > curvMng.transY.diff)
				{
					float addSpeed = curvMng.transY.curveSpeed * realDelta;
					if(transYInitial < rectRatio.y)
					{
						addSpeed = -addSpeed;
					}
					rectRatio.y = rectRatio.y + addSpeed;
					transStartTime = Time.realtimeSinceStartup;
				}
				else if(transStartTime + curvMng.transY.duration > Time.realtimeSinceStartup)
				{
					rectRatio.y = transYInitial + curvMng.transY.curve.Evaluate(Time.realtimeSinceStartup - transStartTime);
				}
				else
				{
					transYAnimDone = true;
				}
			}
			else
			{
				if(Mathf.Abs(transYInitial - rectRatio.y) > 0.2f)
				{
					float addSpeed = curvMng.transY.speed * realDelta;
					if(transYInitial < rectRatio.y)
					{
						addSpeed = -addSpeed;
					}
					rectRatio.y = rectRatio.y + addSpeed;
				}
				else
				{
					rectRatio.y = transYInitial;
					transYAnimDone = true;
				}
			}
		}
		
	}
	
	private void OnScaleInitialize()
	{
		if(forceStopScaleAnim == true)
		{
			return;
		}
		// The rest size is captured only when no pulse runs, so a restart after a frame spike
		// does not take a mid-pulse size as rest.
		if(scaleInitialized == false)
		{
			scaleXInitial = rectRatio.width;
			scaleYInitial = rectRatio.height;
		}
		
		scaleStartTime = Time.realtimeSinceStartup;
		scaleInitialized = true;
		OnReset();
	}
	
	private void OnScaleAnim()
	{
		if(forceStopScaleAnim == true)
		{
			return;
		}
		if(scaleInitialized == false)
		{
			OnScaleInitialize();
		}
		
		if(scaleAnimLoop == true)
		{
			// Rest sizes of zero disable the pulse.
			if(scaleXInitial != 0f && scaleYInitial != 0f)
			{
				float moveVal = Time.realtimeSinceStartup - scaleStartTime;
				rectRatio.width = scaleXInitial + curvMng.scaleX.curve.Evaluate(moveVal);
				// Height uses the width curve scaled by 1.25, so a curve value of 2 adds 2 percent
				// to width and 2.5 percent to height.
				rectRatio.height = scaleYInitial + (curvMng.scaleX.curve.Evaluate(moveVal) * 1.25f);
				// Restarts the pulse time after duration, which loops the curve.
				if(scaleStartTime + curvMng.scaleX.duration < Time.realtimeSinceStartup)
				{
					scaleStartTime = Time.realtimeSinceStartup;
				}
			}
		}
	}
	
	public void OnInitializeAnim()
	{
		// Without a curve manager, no animation state is set up.
		if(curvMng == null)
		{
			return;
		}
		// Resets the delta base, so the first frame after a restart does not see a large gap.
		lastRealTime = Time.realtimeSinceStartup;
		
		if(translateAnim == true)
		{
			OnTranslateInitialize();
		}
		
		if(scaleAnim == true)
		{
			OnScaleInitialize();
		}
	}
	
	private void OnUpdateAnim()
	{
		if(transAnimOnStart == true)
		{
			OnTranslateAnim();
		}
		
		// Pulses all the time when scaleAnim is set, or only while focused when scaleAnimOnFocus
		// is set.
		if(scaleAnim == true || (scaleAnimOnFocus == true && isFocused == true))
		{
			OnScaleAnim();
		}
		// When neither pulse condition holds, as when focus moves away, the captured rest size is
		// restored once.
		if(scaleInitialized == true && scaleAnim == false && isFocused == false)
		{
			rectRatio.width = scaleXInitial;
			rectRatio.height = scaleYInitial;
			
			scaleInitialized = false;
		}
	}
	
	// For screen control changing ,you can use this curve value and change rectRatio value
	public void Update()
	{
		if(Application.isPlaying == false)
		{
			return;
		}
		if(curvMng == null)
		{
			// The scene is searched each frame until a CurvesManagerScr exists; the frame it is
			// found starts the animations.
			curvMng = (CurvesManagerScr)UnityEngine.Object.FindObjectOfType(typeof(CurvesManagerScr));
			if(curvMng != null)
			{
				OnInitializeAnim();
			}
		}
		else
		{
			realDelta = Time.realtimeSinceStartup - lastRealTime;
			lastRealTime = Time.realtimeSinceStartup;
			
			// this sometimes happen to in streaming time (when game streaming is delayed), 
			// in this case animation is gone wrong. so need to reInitialize it
			if(realDelta > 0.100f)
			{
				OnInitializeAnim();
			}
			else
			{
				OnUpdateAnim();
			}
		}

		// Rect is rebuilt after every play-mode update, so any change to rectRatio shows in the
		// same frame.
		OnReset();
	}
	
	/// <summary>
	/// Each call moves selControl by one step per axis held. Space switches from moving to
	/// resizing, and Vertical up lowers y because screen y grows downward. The step is 0.04 percent
	/// in ratio mode and 1 pixel otherwise.
	/// </summary>
	public static void UpdateSelectedControl()
	{
		float moveSpeed = 1f;
		if(selControl != null)
		{
			float mX 	= 0f;
			float mY 	= 0f;
			float mW	= 0f;
			float mH 	= 0f;
			if(true == selControl.useRation)
			{
				moveSpeed = 0.040f;
			}
			if(Input.GetAxis("Horizontal") > 0)
			{
				if(Input.GetKey(KeyCode.Space) == false)
				{
					mX += moveSpeed;
				}
				else
				{
					mW += moveSpeed;
				}
			}
			else if(Input.GetAxis("Horizontal") < 0)
			{
				if(Input.GetKey(KeyCode.Space) == false)
				{
					mX -= moveSpeed;
				}
				else
				{
					mW -= moveSpeed;
				}
			}
			
			if(Input.GetAxis("Vertical") > 0)
			{
				if(Input.GetKey(KeyCode.Space) == false)
				{
					mY -= moveSpeed;
				}
				else
				{
					mH -= moveSpeed;
				}
			}
			else if(Input.GetAxis("Vertical") < 0)
			{
				if(Input.GetKey(KeyCode.Space) == false)
				{
					mY += moveSpeed;
				}
				else
				{
					mH += moveSpeed;
				}
			}
			
			// In ratio mode the change reaches rect at the next OnReset; otherwise rect is edited
			// directly, and OnReset leaves it as it is.
			if(true == selControl.useRation)
			{
				selControl.rectRatio.x += mX;
				selControl.rectRatio.y += mY;
				selControl.rectRatio.width += mW;
				selControl.rectRatio.height += mH;
			}
			else
			{
				selControl.rect.x += mX;
				selControl.rect.y += mY;
				selControl.rect.width += mW;
				selControl.rect.height += mH;
			}
		}
	}
	
	//for moving , scaling control	
	public static ControlBase selControl = null;
	
	// for control maininpulation
	public virtual void Update(int currFocus, bool setHover)
	{
		// Focus is decided after the update, by matching focusIndex; the default of -1 matches
		// only a currFocus of -1.
		Update();
		isFocused = false;
		if(currFocus == focusIndex)
		{
			isFocused = true;
		}
	}
	
	/// <summary>
	/// Numbers use the invariant culture, so a comma decimal separator cannot clash with the comma
	/// delimiter that ReadFromXML splits on.
	/// </summary>
	public bool WriteToXML(ref XmlTextWriter writer)
	{
		// rect
		writer.WriteAttributeString("rect", 
			rect.x.ToString(CultureInfo.InvariantCulture) + "," + 
			rect.y.ToString(CultureInfo.InvariantCulture) + "," + 
			rect.width.ToString(CultureInfo.InvariantCulture) + "," + 
			rect.height.ToString(CultureInfo.InvariantCulture));
		
		// rect ratio
		writer.WriteAttributeString("rectRatio", 
			rectRatio.x.ToString(CultureInfo.InvariantCulture) + "," + 
			rectRatio.y.ToString(CultureInfo.InvariantCulture) + "," + 
			rectRatio.width.ToString(CultureInfo.InvariantCulture) + "," + 
			rectRatio.height.ToString(CultureInfo.InvariantCulture));
		
		// translate anim
		writer.WriteAttributeString("translateAnim", translateAnim.ToString());
		// bool.ToString writes "True" or "False", which Convert.ToBoolean in ReadFromXML parses
		// back.
		writer.WriteAttributeString("useCurveToTranslate", useCurveToTranslate.ToString());
		writer.WriteAttributeString("translateXStart", translateXStart.ToString(CultureInfo.InvariantCulture));
		writer.WriteAttributeString("translateYStart", translateYStart.ToString(CultureInfo.InvariantCulture));
		
		// scale anim
		writer.WriteAttributeString("scaleAnim", scaleAnim.ToString());
		writer.WriteAttributeString("useCurveToScale", useCurveToScale.ToString());		
		writer.WriteAttributeString("scaleAnimLoop", scaleAnimLoop.ToString());
		
		return true;
	}
	
	/// <summary>
	/// Walks every attribute of the reader's current element and skips unknown names. Values
	/// missing from a short list leave their fields unchanged, and a malformed value throws.
	/// OnReset is not called, so rect is rebuilt from rectRatio at the next Update.
	/// </summary>
	public bool ReadFromXML(ref XmlTextReader reader)
	{
		while(reader.MoveToNextAttribute())
		{
			string[] valArr = null;
			int index = 0;
			
			switch(reader.Name)
			{
	            case "rect":
					valArr = reader.Value.Split( ',');
					index = 0;
					// index advances only on a read, so a value list with fewer than four parts
					// fills fields in order: x, y, width, height.
					if(valArr.Length > index)	rect.x = Convert.ToSingle(valArr[index++], CultureInfo.InvariantCulture);
					if(valArr.Length > index)	rect.y = Convert.ToSingle(valArr[index++], CultureInfo.InvariantCulture);
					if(valArr.Length > index)	rect.width = Convert.ToSingle(valArr[index++], CultureInfo.InvariantCulture);
					if(valArr.Length > index)	rect.height = Convert.ToSingle(valArr[index++], CultureInfo.InvariantCulture);
					
					break;
				case "rectRatio":
					valArr = reader.Value.Split( ',');
					index = 0;
					if(valArr.Length > index)	rectRatio.x = Convert.ToSingle(valArr[index++], CultureInfo.InvariantCulture);
					if(valArr.Length > index)	rectRatio.y = Convert.ToSingle(valArr[index++], CultureInfo.InvariantCulture);
					if(valArr.Length > index)	rectRatio.width = Convert.ToSingle(valArr[index++], CultureInfo.InvariantCulture);
					if(valArr.Length > index)	rectRatio.height = Convert.ToSingle(valArr[index++], CultureInfo.InvariantCulture);
					
					break;
				case "translateAnim":
					translateAnim = (Convert.ToBoolean(reader.Value));
					break;
				case "useCurveToTranslate":
					useCurveToTranslate = (Convert.ToBoolean(reader.Value));
					break;
				case "translateXStart":
					translateXStart = (Convert.ToSingle(reader.Value, CultureInfo.InvariantCulture));
					break;
				case "translateYStart":
					translateYStart = (Convert.ToSingle(reader.Value, CultureInfo.InvariantCulture));
					break;
				case "scaleAnim":
					scaleAnim = (Convert.ToBoolean(reader.Value));
					break;
				case "useCurveToScale":
					useCurveToScale = (Convert.ToBoolean(reader.Value));
					break;
				case "scaleAnimLoop":
					scaleAnimLoop = (Convert.ToBoolean(reader.Value));
					break;
			}
		}
		
		return true;
	}
}
