/*
 * Gives the help screens shared keyboard focus handling and a layout file per runtime type name.
 * Update cycles currIndex through 0 to maxIndex - 1 with Tab, Right and Left, wrapping at both
 * ends. It also updates each bound control and writes the layout back to disk when updateXML is
 * set. ReadFromXML reads a Resources text asset named after the type and binds the subclass's
 * controls, and only then does Update drive them.
 */
using UnityEngine;

using System;
using System.Xml;
using System.IO;

using System.Collections.Generic;

[System.Serializable]
public class HelpScreenBase
{

    public string className = string.Empty;
    /// <summary>
    /// This stays -1 until a subclass sets it from a focus index.
    /// </summary>
    protected int currIndex = -1;

    /// <summary>
    /// This stays null unless ReadFromXML found a resource, and while it is null both per-control
    /// updates and XML writing are skipped.
    /// </summary>
    protected ControlBase[] contList;

    public bool updateFromXML;
    public bool updateXML;

    public bool isActive;

    protected int maxIndex;

    public virtual void Update()
    {
        if (className.Length == 0)
            className = this.GetType().ToString();

        ControlBase.UpdateSelectedControl();

        CheckXMLUpdate();

        // Example: with maxIndex 2 and currIndex 1, Tab gives 2, which wraps to 0. Left from 0
        // gives -1, which wraps to 1.
        if (Input.GetKeyDown(KeyCode.Tab)|| Input.GetKeyDown(KeyCode.RightArrow))
        {
            currIndex++;
            if(currIndex >= maxIndex)
                currIndex = 0;
        }
        else if(Input.GetKeyDown(KeyCode.LeftArrow))
        {
            currIndex--;
            if(currIndex < 0)
                currIndex = maxIndex - 1;
        }

        if (contList != null)
        {
            for (int i = 0; i < contList.Length; i++)
            {
                // Only controls that have a focus index receive currIndex. The others get the
                // plain Update.
                if (contList[i].focusIndex > -1)
                    contList[i].Update(currIndex, true);
                else
                    contList[i].Update();
            }
        } 
    }

    public virtual void GetControlList(ref List<ControlBase> list)
    {
    }

    /// <summary>
    /// Each element that has attributes is handed, in document order, to the next control in conts.
    /// Elements without attributes are skipped, and elements beyond the array's length are ignored.
    /// A parse error is logged and stops reading, and controls already read keep their new values.
    /// </summary>
    public  void ReadFromXML(ref ControlBase[] conts)
    {
        string className = this.GetType().ToString();
        TextAsset textAsset = Resources.Load(className, typeof(TextAsset)) as TextAsset;
        
        if (textAsset != null)
        {
            contList = conts;

            Debug.Log(" reading " + className);
            StringReader sreader = new StringReader(textAsset.ToString());
            XmlTextReader reader = new XmlTextReader(sreader);
            reader.XmlResolver = null;

            int i = 0;
            try
            {
                while (reader.Read())
                {
                    XmlNodeType nType = reader.NodeType;
                    if (nType == XmlNodeType.Element)
                    {
                        Debug.Log(reader.Name + "  " + reader.Value);
                        if (reader.HasAttributes)
                        {
                            if (i < conts.Length)
                                conts[i].ReadFromXML(ref reader);
                            i++;
                        }
                    }
                }
                Debug.Log(" finished reading " + className);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        updateFromXML = false;
    }

    /// <summary>
    /// The file is rewritten only if it already exists at the relative Resources path. It gets one
    /// Control root with a child per control, named by controlName. updateXML stays set while no
    /// controls are bound.
    /// </summary>
    public  void CheckXMLUpdate()
    {
        if (updateXML == true)
        {
            if (contList != null)
            {
                string basedir = ".\\Assets\\Resources\\";
                string filename = this.GetType().ToString() +".xml";
                if (File.Exists(basedir + filename))
                {
                    XmlTextWriter writer = new XmlTextWriter(basedir + filename, null);
                    writer.Formatting = Formatting.Indented;

                    writer.WriteStartDocument();

                    writer.WriteStartElement("Control");

                    for (int i = 0; i < contList.Length; i++)
                    {
                        writer.WriteStartElement(contList[i].controlName);
                        contList[i].WriteToXML(ref writer);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();

                    writer.WriteEndDocument();
                    writer.Close();
                    Debug.Log(filename + " updated");
                }
                else
                {
                    Debug.Log(filename + " notFound");
                }
                updateXML = false;
            }
        }
    }


    /// <summary>
    /// Only records the flag, and subclasses' Exit methods clear it directly.
    /// </summary>
    public virtual void SetActive(bool active)
    {
        isActive = active;
    }
 }
