/*
 * Rotates an arrow to follow the parent joystick's value. The arrow appears on the first nonzero
 * input and hides when the pointer is released.
 */
using UnityEngine;

public class DirectionArrow : MonoBehaviour
{
    private JoystickController joystick;

    void Start()
    {
        this.joystick = GetComponentInParent<JoystickController>();

        if (null == this.joystick) throw new System.InvalidOperationException("The directional arrow is an optional part of the joystick and it relies on the instance of the joystick!");

        joystick.OnPointerUp.AddListener(this.OnPointerUp);
        joystick.OnValueChanged.AddListener(this.UpdateDirectionArrow);
        this.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        joystick.OnPointerUp.RemoveListener(this.OnPointerUp);
        joystick.OnValueChanged.RemoveListener(this.UpdateDirectionArrow);
    }

    private void UpdateDirectionArrow(Vector2 position)
    {
        // A zero vector is ignored, so the arrow keeps its last angle.
        if (position.magnitude != 0)
        {
            if (false == this.gameObject.activeSelf) this.gameObject.SetActive(true);

            // Vector2.Angle is unsigned (0 to 180), so the sign of y extends it to a full turn;
            // for (0, -1) this gives 90 × -1 = -90.
            var angle = Vector2.Angle(Vector2.right, position) * (position.y > 0 ? 1 : -1);
            this.transform.localEulerAngles = new Vector3(0, 0, angle);
        }
    }

    private void OnPointerUp(Vector2 pos)
    {
        this.gameObject.SetActive(false);
    }
}
