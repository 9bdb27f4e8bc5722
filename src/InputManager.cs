/*
 * Turns left mouse button presses into static events, but only while mGameData.OnBattle is true.
 * OnPress gets the cursor as a world point 10 units in front of the main camera, and OnUnPress
 * fires on release.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public delegate void InputAction(Vector3 pos);
    public delegate void InputAction2();

    public static event InputAction OnPress;
    public static event InputAction2 OnUnPress;

    void Update()
    {
        if (mGameData.OnBattle == false)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            if (OnPress != null)
            {
                OnPress(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)));
            }
        }
        else if (Input.GetMouseButtonUp(0) && mGameData.OnBattle)
        {
            if (OnUnPress != null)
            {
                OnUnPress();
            }
        }
    }
}
