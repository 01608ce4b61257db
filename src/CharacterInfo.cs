/*
 * Per-character settings, plus a library that holds one CharacterInfo for each CHARACTERS value,
 * indexed by that value. The constructor fills every slot below CHARACTERS.COUNT and sets each
 * slot's charType to its index. Initialize then overlays category and race eligibility from the
 * CharacterDefault XML resource, marks the library ready and stores it in the static cl. Other
 * code spawns characters from the slots' prefabs and asks for friend, enemy or boss lists filtered
 * by category and canRace.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System;
[Serializable]
public class CharacterInfo
{
    public CHARACTERS charType;
    public CHARACTER_CATEGORY category;
    public GameObject prefab;
    public Texture2D displayImageUI;
    public bool canRace = true;
}
[Serializable]
public class CharacterLibrary
{
    public CharacterInfo[] charInfo;
    /// <summary>
    /// Only Initialize sets cl, so the static IsInitialized reports false until some library has
    /// run it.
    /// </summary>
    static public CharacterLibrary cl = null;
    public bool isInitialized = false;
    /// <summary>
    /// Fills all seven slots, since the Get…WhoCanRace loops dereference every slot.
    /// </summary>
    public CharacterLibrary()
    {
        charInfo = new CharacterInfo[(int)CHARACTERS.COUNT];
        for (int i = 0; i < (int)CHARACTERS.COUNT; i++)
        {
            if (charInfo[i] == null)
            {
                charInfo[i] = new CharacterInfo();
            }
            // charType mirrors the slot index, which lets the list queries return it straight from
            // the slot.
            charInfo[i].charType = (CHARACTERS)i;
        }
    }
    public static bool IsInitialized()
    {
        if (cl != null)
        {
            return cl.isInitialized;
        }
        return false;
    }
    /// <summary>
    /// Each CHARACTER element with attributes updates the slot named by its NAME. Category defaults
    /// to AVATAR and canRace to false, so an element that omits CAN_RACE turns racing off. CAN_RACE
    /// must be exactly "TRUE", so "true" also reads as false. If the resource is missing, every
    /// slot stays as the constructor built it.
    /// </summary>
    void ReadFromXML()
    {
        TextAsset characterFile = (TextAsset)Resources.Load("CharacterDefault", typeof(TextAsset));
        if (characterFile != null)
        {
            StringReader reader = new StringReader(characterFile.ToString());
            XmlTextReader xmlReader = new XmlTextReader(reader);
            // With no resolver set, external DTDs and entities are not fetched while reading.
            xmlReader.XmlResolver = null;
            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.Element: // The node is an element.
                        if (xmlReader.Name == "CHARACTER" && xmlReader.HasAttributes)
                        {
                            bool hasValue = true;
                            CHARACTERS type = CHARACTERS.MAX;
                            CHARACTER_CATEGORY cat = CHARACTER_CATEGORY.AVATAR;
                            bool canRace = false;
                            while (xmlReader.MoveToNextAttribute())
                            {
                                try
                                {
                                    if (xmlReader.Name == "NAME")
                                        type = (CHARACTERS)Enum.Parse(typeof(CHARACTERS), xmlReader.Value);
                                    else if (xmlReader.Name == "CATEGORY")
                                        cat = (CHARACTER_CATEGORY)Enum.Parse(typeof(CHARACTER_CATEGORY), xmlReader.Value);
                                    else if (xmlReader.Name == "CAN_RACE")
                                        canRace = xmlReader.Value == "TRUE" ? true : false;
                                }
                                catch (Exception ex)
                                {
                                    // An unknown NAME or CATEGORY value makes Enum.Parse throw;
                                    // the whole element is then skipped and its slot keeps its
                                    // earlier values.
                                    hasValue = false;
                                    Debug.Log(ex.Message);
                                    break;
                                }
                            }
                            if (hasValue == true)
                            {
                                // Only category and canRace change here; prefab and displayImageUI
                                // keep their inspector values.
                                if (charInfo[(int)type] != null)
                                {
                                    charInfo[(int)type].category = cat;
                                    charInfo[(int)type].canRace = canRace;
                                }
                            }
                        }
                        break;
                }
            }//while
        }//if
    }
    public CharacterLibrary Initialize()
    {
        ReadFromXML();
        isInitialized = true;
        cl = this;
        return this;
    }
    /// <summary>
    /// cInfo receives the shared slot object itself, so edits made through it change the library. A
    /// null slot leaves cInfo untouched.
    /// </summary>
    public void GetCharacterInfoObject(CHARACTERS typ, ref CharacterInfo cInfo)
    {
        if (charInfo[(int)typ] != null)
        {
            cInfo = charInfo[(int)typ];
        }
    }
    /// <summary>
    /// Returns false and leaves go unchanged when the slot has no prefab; otherwise it returns true
    /// with the new instance in go.
    /// </summary>
    public bool CreateCharacter(CHARACTERS typ, ref GameObject go, Vector3 pos, Quaternion rot)
    {
        bool retValue = false;
        CharacterInfo ci = null;
        ci = charInfo[(int)typ];
        if (ci != null && ci.prefab != null)
        {
            go = (GameObject)MonoBehaviour.Instantiate(ci.prefab, pos, rot);
            retValue = (go != null);
        }
        return retValue;
    }
    /// <summary>
    /// Entries in both the AVATAR and FRIEND categories count as friends, except the player's
    /// current avatar. For example, if two avatars and one friend can race and the player uses one
    /// of the avatars, the list holds the other avatar and the friend, in enum order.
    /// </summary>
    public System.Collections.Generic.List<CHARACTERS> GetFriendsWhoCanRace()
    {
        System.Collections.Generic.List<CHARACTERS> friendsReturned = new System.Collections.Generic.List<CHARACTERS>();
        for (int i = 0; i < charInfo.Length; i++)
        {
            if ((charInfo[i].category == CHARACTER_CATEGORY.AVATAR) || (charInfo[i].category == CHARACTER_CATEGORY.FRIEND))
            {
                if ((charInfo[i].canRace == true) && (charInfo[i].charType != PlayerProfile.profile.playerAvatar))
                {
                    friendsReturned.Add(charInfo[i].charType);
                }
            }
        }
        return friendsReturned;
    }

    /// <summary>
    /// Results come in CHARACTERS index order. ENEMY_BOSS entries are left out here;
    /// GetEnemieSBossWhoCanRace returns them.
    /// </summary>
    public System.Collections.Generic.List<CHARACTERS> GetEnemiesWhoCanRace()
    {
        System.Collections.Generic.List<CHARACTERS> enemiesReturned = new System.Collections.Generic.List<CHARACTERS>();
        for (int i = 0; i < charInfo.Length; i++)
        {
            if ((charInfo[i].category == CHARACTER_CATEGORY.ENEMY) && (charInfo[i].canRace == true))
            {
                enemiesReturned.Add(charInfo[i].charType);
            }
        }
        return enemiesReturned;
    }

    public System.Collections.Generic.List<CHARACTERS> GetEnemieSBossWhoCanRace()
    {
        System.Collections.Generic.List<CHARACTERS> enemiesReturned = new System.Collections.Generic.List<CHARACTERS>();
        for (int i = 0; i < charInfo.Length; i++)
        {
            if ((charInfo[i].category == CHARACTER_CATEGORY.ENEMY_BOSS) && (charInfo[i].canRace == true))
            {
                enemiesReturned.Add(charInfo[i].charType);
            }
        }
        return enemiesReturned;
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
