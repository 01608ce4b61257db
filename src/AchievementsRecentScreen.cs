using UnityEngine;

/// <summary>
/// Not a MonoBehaviour, so Unity never calls these private methods by itself.
/// </summary>
public class AchievementsRecentScreen
{
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnGUI()
    {
    }
}
