using UnityEngine;

/// <summary>
/// Shows the try-again panel; _EnableAll is private and has no caller.
/// </summary>
public class Monsters : MonoBehaviour
{
    public GameObject go_PanelTryAgain;

    private void _EnableAll()
    {
        go_PanelTryAgain.SetActive(true);
    }
}
