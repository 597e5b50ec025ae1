/*
 * Tracks which cube entry in the UI panel the player last clicked. On each left click it raycasts
 * the canvas graphics under the pointer. It stores the parent of the hit graphic in a static
 * field, which EventManager reads and clears when a cube is spawned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GUIRaycast : MonoBehaviour
{
    /* EventSystem можно привязать только к Canvas, не знаю как обойти
     * PointerEventData по сути объект запроса нажатия */
    private GraphicRaycaster m_Raycaster;
    private PointerEventData m_PointerEventData;
    private EventSystem m_EventSystem;

    //Это позиция центра блока на UI
    public static Transform selectedCubeUI;

    void Start()
    {
        //Setup the raycaster
        m_Raycaster = GetComponent<GraphicRaycaster>();
        m_EventSystem = GetComponent<EventSystem>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_PointerEventData = new PointerEventData(m_EventSystem);
            m_PointerEventData.position = Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();

            m_Raycaster.Raycast(m_PointerEventData, results);

            // Hits tagged cubesBlockSelector are ignored. When there are several other hits, each
            // overwrites the last, so the final one stays selected. The old choice's label turns
            // back to black and the new one's to white.
            foreach (RaycastResult iter in results)
            {
                if (!iter.gameObject.CompareTag("cubesBlockSelector"))
                {

                    if (selectedCubeUI != null)
                    {
                        selectedCubeUI.GetChild(1).GetComponent<Text>().color = Color.black;
                    }

                    selectedCubeUI = iter.gameObject.transform.parent;
                    selectedCubeUI.GetChild(1).GetComponent<Text>().color = Color.white;
                }
            }
        }
    }
}
