using UnityEngine;

/// <summary>
/// Values index per-bone data; eBoneType_Max must stay last as the bone count.
/// </summary>
public enum EBoneType				{
	eBoneType_pelvis = 0,			// Root to which other bones are connected to. Rotation of DinoGraphicsHelper controls rotation of Pelvis and Pelvis rotates Spine1.
	eBoneType_RShoulder,			// Pelvis directly connected to Spine1
	eBoneType_LShoulder,			// Pelvis directly connected to Spine1
	eBoneType_LHip,					// Pelvis directly connected to Pelvis
	eBoneType_RHip,					// Pelvis directly connected to Pelvis
	eBoneType_Chest,
	
	eBoneType_Max
};

/// <summary>
/// Dino stats, matching the SPEED, ACCELERATION and AGILITY text keys.
/// </summary>
public enum EDinoAbility {
	eDinoAbility_Speed = 0,
	eDinoAbility_Acceleration,
	eDinoAbility_Agility,
};
