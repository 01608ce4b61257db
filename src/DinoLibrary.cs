/*
 * Builds a per-dino stat table from the DinoDefault XML resource and spawns dino prefabs from it.
 * The constructor fills one DinoInfo for each DINOS value. Initialize then calls ReadFromXML,
 * which finds each GAME element and hands the same reader to ReadDinosFromXML to parse that game's
 * limits and DINO children into the table. Initialize finally publishes the instance through the
 * static dl field. CreateDino, GetDinoList and SetDinoInfo all work on that one array, indexed by
 * the DINOS value cast to int.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class DinoLibrary
{
    /// <summary>
    /// One entry per DINOS value, indexed by the enum's integer value; the constructor sizes it to
    /// DINOS.COUNT.
    /// </summary>
    public DinoInfo[] dinoInfo;
    public bool isInitialized = false;
    /// <summary>
    /// The caps stay at these defaults unless a GAME element sets them, and they carry over from
    /// one GAME element to the next.
    /// </summary>
    public float maxSpeed = 40.0f;
    public float maxAcceleration = 10.0f;
    public float maxAgility = 80.0f;
    /// <summary>
    /// ReadDinosFromXML resets the base values to 4, 1 and 8 at the start of every GAME element, so
    /// these defaults only hold before any XML is read.
    /// </summary>
    public float baseSpeed = 40.0f;
    public float baseAcceleration = 10.0f;
    public float baseAgility = 80.0f;


    public DinoLibrary()
    {
        // The array is freshly allocated, so every slot is filled here and tagged with its own
        // enum value; later lookups by type therefore never find null.
        dinoInfo = new DinoInfo[(int)DINOS.COUNT];
        for (int i = 0; i < (int)DINOS.COUNT; i++){
            if (dinoInfo[i]==null){
                dinoInfo[i] = new DinoInfo();
            }
            dinoInfo[i].dinoType = (DINOS)i;
        }      
    }

    /// <summary>
    /// Set by Initialize, so IsInitialized reports false until some instance has been initialized.
    /// </summary>
    public static DinoLibrary dl = null;
    public static bool IsInitialized(){
       if (dl!=null){
            return dl.isInitialized;
       }
       return false;
    }
    /// <summary>
    /// The reader arrives positioned on the NAME attribute of a GAME element, so it only sees the
    /// GAME attributes that come after NAME; MAX_* attributes must precede the BASE_* ones for the
    /// clamp against them to use the new cap.
    /// </summary>
    private void ReadDinosFromXML(GAME_MODE gameMode, System.Xml.XmlTextReader reader){
        baseSpeed = 4.0f; baseAcceleration = 1.0f; baseAgility = 8.0f;
        while (reader.MoveToNextAttribute()){
            if (reader.Name == "MAX_SPEED"){
                maxSpeed = System.Convert.ToSingle(reader.Value);
            }
            else if(reader.Name == "MAX_ACCELERATION"){
                maxAcceleration = System.Convert.ToSingle(reader.Value);
            }
            else if (reader.Name == "MAX_AGILITY"){
            maxAgility = System.Convert.ToSingle(reader.Value);
            }
            else if (reader.Name == "BASE_SPEED"){
                baseSpeed = System.Convert.ToSingle(reader.Value);
                if (baseSpeed>maxSpeed){
                    baseSpeed = maxSpeed;
                }
            }
            else if(reader.Name == "BASE_ACCELERATION"){
                baseAcceleration = System.Convert.ToSingle(reader.Value);
                if (baseAcceleration>maxAcceleration){
                    baseAcceleration = maxAcceleration;
                }
            }
            else if (reader.Name == "BASE_AGILITY"){
                baseAgility = System.Convert.ToSingle(reader.Value);
                if (baseAgility>maxAgility){
                    baseAgility = maxAgility;
                }
            }
        }
        // Reading stops at the closing GAME tag, which leaves the caller's attribute loop with
        // nothing left to visit.
        bool donereadingdinos = false;
        while (reader.Read()){
            switch (reader.NodeType){
                case XmlNodeType.Element:
                    if (reader.Name == "DINO" && reader.HasAttributes){
                        bool ok = true;
                        // A DINO element without a NAME attribute writes its stats into the
                        // STEGOSAURUS entry.
                        DINOS dinotype = DINOS.STEGOSAURUS;
                        float calAgility = baseAgility, read_agility = 0, read_acceleration=0, read_speed=0;
                        float realSpeed = baseSpeed, realAcceleration = baseAcceleration, realAgility = 0;
                        float dinomissjumpcrouch = 0.0f;
                        bool dinoHasCharacter = true;
                        bool dinoLocked = true;
                        string dinoDisplayName = "Empty display name";
                        while (reader.MoveToNextAttribute()){
                            try{
                                if (reader.Name == "NAME"){
                                        dinotype = (DINOS) System.Enum.Parse(typeof(DINOS), reader.Value);
                                    }
                                else if (reader.Name == "SPEED"){
                                    read_speed = System.Convert.ToSingle(reader.Value);
                                    // SPEED is a percentage bonus on the base: with base 4 and
                                    // SPEED 50 this gives 4 + 50 * 4 * 0.01 = 6, then it is capped
                                    // at maxSpeed.
                                    realSpeed = baseSpeed + (read_speed) * (baseSpeed) * 0.01f;
                                    if (realSpeed>maxSpeed){
                                        realSpeed = maxSpeed;
                                    }
                                }
                                else if (reader.Name == "ACCELERATION"){
                                    read_acceleration = System.Convert.ToSingle(reader.Value);
                                    realAcceleration = baseAcceleration + baseAcceleration * (read_acceleration) * 0.01f;
                                    if (realAcceleration> maxAcceleration){
                                        realAcceleration = maxAcceleration;
                                    }
                                }
                                else if (reader.Name  =="AGILITY"){
                                    read_agility = System.Convert.ToSingle(reader.Value);
                                    // Like speed and acceleration, base 8 with AGILITY 20 gives 8
                                    // + 20*8*0.01 = 9.6.
                                    calAgility = baseAgility + baseAgility * (read_agility) * 0.01f;
                                    if (calAgility > maxAgility){
                                        calAgility = maxAgility;
                                    }
                                }
                                else if (reader.Name=="MISS_JUMP_CROUCH"){
                                     dinomissjumpcrouch = System.Convert.ToSingle(reader.Value);
                                }
                                else if (reader.Name=="CHARACTER"){
                                     // Only the exact string "Y" counts as yes; any other value
                                     // gives false, and a missing attribute keeps the default of
                                     // true.
                                     dinoHasCharacter = (reader.Value.CompareTo("Y")==0) ? true:false;
                                }
                                else if (reader.Name=="LOCKED_DEFAULT"){
                                    dinoLocked = (reader.Value.CompareTo("Y")==0) ? true:false;
                                }
                                else if (reader.Name=="DISPLAY_NAME"){
                                    dinoDisplayName = reader.Value;
                                }
                            }
                            catch( System.Exception e){
                                // A bad value ends the attribute loop and marks the entry as
                                // failed, so none of this DINO's values are stored.
                                ok = false;
                                Debug.Log(e.Message);
                                break;
                            }
                    }
                        // Values not given as attributes are still written, so a DINO element
                        // resets missing stats to the base values and the other fields to their
                        // defaults.
                        if (ok && dinoInfo[((int)dinotype)]!=null){
                            dinoInfo[((int)dinotype)].gameMode = gameMode;
                            dinoInfo[((int)dinotype)].speed = realSpeed;
                            dinoInfo[((int)dinotype)].acceleration = realAcceleration;
                            dinoInfo[((int)dinotype)].agility = calAgility;
                            dinoInfo[((int)dinotype)].miss_jump_crouch = dinomissjumpcrouch;
                            dinoInfo[((int)dinotype)].hasCharacter = dinoHasCharacter;
                            dinoInfo[((int)dinotype)].locked = dinoLocked;
                            dinoInfo[((int)dinotype)].name = dinoDisplayName;

                            // Stars start at 3 and move by one per full 10 percent, truncated
                            // toward zero, then clamp to 1..5: SPEED 25 gives 3 + 2 = 5, and SPEED
                            // -15 gives 3 + (int)(-1.5) = 2.
                            int nrStars = 3 + (int)(read_speed/10.0f);
                            nrStars = Mathf.Clamp(nrStars,1,5);
                            dinoInfo[((int)dinotype)].SpeedStars = nrStars;
                            
                            nrStars = 3 + (int)(read_acceleration/10.0f);
                            nrStars = Mathf.Clamp(nrStars,1,5);
                            dinoInfo[((int)dinotype)].AccelerationStars = nrStars;

                            nrStars = 3 + (int)(read_agility/10.0f);
                            nrStars = Mathf.Clamp(nrStars,1,5);
                            dinoInfo[((int)dinotype)].agilityStars = nrStars;
                        }
                    }
                    break;
                case XmlNodeType.EndElement:
                    // Closing tags of DINO or of other nested elements set this back to false, so
                    // only the closing GAME tag ends the loop.
                    donereadingdinos = (reader.Name == "GAME") ? true:false;
                    break;
            }
            if (donereadingdinos) break;
        }
    }

    private void ReadFromXML(){
        // If the resource is missing, nothing is read and every entry keeps its constructor
        // defaults.
        TextAsset textAsset = Resources.Load("DinoDefault", typeof(TextAsset)) as TextAsset;
        GAME_MODE game_type = GAME_MODE.DINO_CHARGE;
        if (textAsset != null){
            System.IO.StringReader stringReader = new System.IO.StringReader(textAsset.ToString());
            XmlTextReader reader = new XmlTextReader(stringReader);
            // A null resolver stops the XmlTextReader from fetching any external resources that
            // the document references.
            reader.XmlResolver = null;
            while (reader.Read()){
                switch (reader.NodeType){
                    case XmlNodeType.Element:
                        if (reader.Name == "GAME"){
                            while (reader.MoveToNextAttribute()){
                                try{
                                    if (reader.Name == "NAME"){
                                            game_type = (GAME_MODE) System.Enum.Parse(typeof(GAME_MODE), reader.Value);
                                            // Each GAME element overwrites the entries of the
                                            // dinos it lists, so when a dino appears under several
                                            // games, the last one read sets its values and
                                            // gameMode.
                                            ReadDinosFromXML(game_type, reader);
                                    }
                                }
                                catch(System.Exception e){
                                    Debug.Log(e.Message);
                                    break;
                                }
                            }
                        }
                        break;
                }
                
             }
        }

    }

    private void WriteToXML(){
        if (System.IO.File.Exists(".\\Assets\\Resources\\UIData.xml")){
            XmlTextWriter textWriter = new XmlTextWriter(".\\Assets\\Resources\\UIData.xml", null);
            textWriter.Formatting = System.Xml.Formatting.Indented;
            textWriter.WriteStartDocument();
            textWriter.WriteStartElement("users");
            textWriter.WriteStartElement("profile");
            textWriter.WriteAttributeString("id", "10");
            textWriter.WriteElementString("name", "John Doe");
            textWriter.WriteElementString("gender", "male");
            textWriter.WriteElementString("age", "99");
            textWriter.WriteEndElement();
            textWriter.WriteEndElement();
            textWriter.WriteEndDocument();
            textWriter.Close();
        }
    }

    /// <summary>
    /// Returns this so that construction and initialization can be chained in one expression.
    /// </summary>
    public DinoLibrary Initialize(){
        ReadFromXML();
        isInitialized = true;
        dl = this;
        return this;
    }
    /// <summary>
    /// Writes the raw values with no clamping against the caps, and the star ratings are left
    /// unchanged.
    /// </summary>
    public void SetDinoInfo(DINOS typ, float speed, float accel, float agility){
        if (dinoInfo[(int)typ]!=null){
            dinoInfo[(int)typ].speed = speed;
            dinoInfo[(int)typ].acceleration = accel;
            dinoInfo[(int)typ].agility = agility;
        }
    }
    //Returns false if no dino was assigned to typ and therefore no gameobject was created
    public bool CreateDino(DINOS typ, ref GameObject go, Vector3 pos, Quaternion rot){
        bool madeDino = false;
        DinoInfo info = dinoInfo[(int)typ];
        if (info!=null && info.prefab!=null){
            go = (GameObject) GameObject.Instantiate(info.prefab,pos,rot);
            madeDino = (go!=null);
        }
        return madeDino;
    }

    public System.Collections.Generic.List<DINOS> GetDinoList(){
        System.Collections.Generic.List<DINOS> listDinos = new System.Collections.Generic.List<DINOS>();
        for (int i=0;i<dinoInfo.Length; i++){
            // Only types with an assigned prefab are listed; the XML parsing here never sets
            // prefab.
            if (dinoInfo[i].prefab!=null){
                listDinos.Add(dinoInfo[i].dinoType);
            }
        }
        return listDinos;
    }
    void Start () {
	}
	
	void Update () {
	
	}
}
