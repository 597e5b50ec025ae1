/*
 * Quits the application when its button handler is called.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{
    public void ExitButton()
    {
        Application.Quit();
    }
}
