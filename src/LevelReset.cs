using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click and per-frame handlers are empty, so this component has no effect.
/// </summary>
public class LevelReset : MonoBehaviour, IPointerClickHandler
{

    public void OnPointerClick(PointerEventData data)
    {
    }

    void Update()
    {
    }

}
