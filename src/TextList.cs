/*
 * Loads localized UI text into a static dictionary keyed by AppStrings. Each APP_STRING element
 * gives the key in its NAME attribute and the text in the attribute named by language, so language
 * must be set before loading. Initialize() reads the "AppString" resource once, Initialize(string)
 * parses the given XML, and GetString looks entries up.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class TextList {
	
	public static Dictionary<AppStrings, string> str = new Dictionary<AppStrings, string>();
	public static string language = "ENGLISH";
	/// <summary>
	/// Set by both Initialize overloads, but checked only by the one without arguments.
	/// </summary>
	static bool isInitialized = false;
			
	public static void Initialize() {
			
		if(isInitialized == true) {
			
			return;
		}
		
        // Get a reference to our file:
        TextAsset appStr = (TextAsset)Resources.Load("AppString", typeof(TextAsset));	       

        // Make sure it's actually there:
        if(appStr != null) {
			
			// Set up XML reader
			StringReader textReader = new StringReader(appStr.ToString());
			XmlTextReader reader = new XmlTextReader(textReader);
			reader.XmlResolver = null;
			
			while (reader.Read()) {
				XmlNodeType nType = reader.NodeType;
							
				// if node type is an element
				if (nType == XmlNodeType.Element) {
					if (reader.Name == "APP_STRING" && reader.HasAttributes) {
						
						AppStrings key = AppStrings.NONE;
						string text = string.Empty;
						
						// Attributes are read in document order, so the text attribute may come
						// before or after NAME.
						while (reader.MoveToNextAttribute()) { 
							// If Name is what we are looking for
							if (reader.Name == "NAME") {
								// An unparseable NAME is logged and ends the attribute loop,
								// leaving key at NONE so the element is skipped.
								try {
									key = (AppStrings)System.Enum.Parse(typeof(AppStrings), reader.Value);
								}
								catch(System.Exception e) {						
									Debug.Log(e.Message);
									break;
								}                                        
							}
							else if(reader.Name == language) {
								text = reader.Value;
							}
						}
						
						// An element with no attribute for the language stores an empty string; a
						// key seen again keeps its first text.
						if(key != AppStrings.NONE) {							
							
							if(!str.ContainsKey(key)) {

								str.Add(key, text);
							}
						}
					}
				}
			}
        }
		
		isInitialized = true;
		
	}
	
	public static void Initialize (string data) {
		
		// An empty string loads nothing but still marks the list initialized, so a later
		// Initialize() does not read the resource.
		if(data != string.Empty) {
			// Set up XML reader
			StringReader textReader = new StringReader(data);
			XmlTextReader reader = new XmlTextReader(textReader);
			reader.XmlResolver = null;
			
			while (reader.Read()) {
				XmlNodeType nType = reader.NodeType;
							
				// if node type is an element
				if (nType == XmlNodeType.Element) {
					if (reader.Name == "APP_STRING" && reader.HasAttributes) {
						
						AppStrings key = AppStrings.NONE;
						string text = string.Empty;
						
						while (reader.MoveToNextAttribute()) { 
							// If Name is what we are looking for
							if (reader.Name == "NAME") {
								try {
									key = (AppStrings)System.Enum.Parse(typeof(AppStrings), reader.Value);
								}
								catch(System.Exception e) {						
									Debug.Log(e.Message);
									break;
								}                                        
							}
							else if(reader.Name == language) {
								text = reader.Value;
							}
						}
						
						if(key != AppStrings.NONE) {							
							
							if(!str.ContainsKey(key)) {

								str.Add(key, text);
							}
						}
					}
				}
			}
        }
		
		isInitialized = true;
	}
	
	public static bool GetString(AppStrings key, ref string curStr) {
		
		// On a miss, curStr is left unchanged and false is returned.
		if(str.ContainsKey(key)){
			
			curStr = str[key];
			return true;
		}
		
		return false;
	}
}
