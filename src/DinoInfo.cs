/*
 * Per-dino stats and unlock state, with a copy constructor and a '#'-delimited text form for
 * storing in the player profile. WriteToProfile and ReadFromProfile use the same seven-field
 * order.
 */
using UnityEngine;
using System;
using System.Text;

[System.Serializable]
public class DinoInfo
{
    public GAME_MODE gameMode;
    public DINOS dinoType = DINOS.STEGOSAURUS;
    public GameObject prefab;
    public Texture2D imageUnlocked;
    public Texture2D imageLocked;
    public float speed = 40.0f;
    public float acceleration = 2.0f;
    public float agility = 20.0f;
    public float miss_jump_crouch = 0.0f;
    public bool hasCharacter = true;
    public bool locked = true;
    public string name = "Empty name";
    public int SpeedStars;
    public int AccelerationStars;
    public int agilityStars;

    public DinoInfo()
    {
        speed = 40.0f;
        acceleration = 2.0f;
        agility = 20.0f;
    }
    /// <summary>
    /// Copies field by field; Unity object references such as prefab are shared with the source,
    /// not duplicated.
    /// </summary>
    public DinoInfo(DinoInfo dInfo)
    {
        gameMode = dInfo.gameMode;
        dinoType = dInfo.dinoType;
        prefab = dInfo.prefab;
        imageUnlocked = dInfo.imageUnlocked;
        speed = dInfo.speed;
        acceleration = dInfo.acceleration;
        agility = dInfo.agility;
        miss_jump_crouch = dInfo.miss_jump_crouch;
        hasCharacter = dInfo.hasCharacter;
        locked = dInfo.locked;
        name = dInfo.name;
		SpeedStars=dInfo.SpeedStars;
		AccelerationStars=dInfo.AccelerationStars;
		agilityStars=dInfo.agilityStars;
    }
    /// <summary>
    /// Writes type as an int, then speed, acceleration, agility, miss_jump_crouch, hasCharacter and
    /// locked, each followed by '#'. For example, type 2 with default stats, having a character and
    /// locked gives "2#40#2#20#0#True#True#". Name, star counts and images are not written.
    /// </summary>
    public virtual bool WriteToProfile(ref StringBuilder sb)
    {
        sb.Append(((int)dinoType).ToString() + '#');
        sb.Append(speed.ToString() + '#');
        sb.Append(acceleration.ToString() + '#');
        sb.Append(agility.ToString() + '#');
        sb.Append(miss_jump_crouch.ToString() + '#');
        sb.Append(hasCharacter.ToString() + '#');
        sb.Append(locked.ToString() + '#');
        return true;
    }
    /// <summary>
    /// Fields are read by position, each only if present, so a shorter string leaves the later
    /// fields unchanged. The empty piece after the trailing '#' is ignored, and the booleans parse
    /// the "True" or "False" text that WriteToProfile writes.
    /// </summary>
    public virtual bool ReadFromProfile(ref string st)
    {
        string[] data = st.Split(new char[] { '#' });
        if (data.Length > 0)
        {
            dinoType = (DINOS)(System.Convert.ToInt32(data[0]));
        }
        if (data.Length > 1)
        {
            speed = System.Convert.ToSingle(data[1]);
        }
        if (data.Length > 2)
        {
            acceleration = System.Convert.ToSingle(data[2]);
        }
        if (data.Length > 3)
        {
            agility = System.Convert.ToSingle(data[3]);
        }
        if (data.Length > 4)
        {
            miss_jump_crouch = System.Convert.ToSingle(data[4]);
        }
        if (data.Length > 5)
        {
            hasCharacter = System.Convert.ToBoolean(data[5]);
        }
        if (data.Length > 6)
        {
            locked = System.Convert.ToBoolean(data[6]);
        }
        return true;
    }
}
