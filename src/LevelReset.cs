using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A click reloads the level that is loaded; the per-frame handler is empty.
/// </summary>
public class LevelReset : MonoBehaviour, IPointerClickHandler
{

    public void OnPointerClick(PointerEventData data)
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    void Update()
    {
    }

}
