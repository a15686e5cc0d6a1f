/*
 * Turns the player's view from keyboard axes or touch drags, within the PlayerLookLimit found on
 * the PlayerPos object. Input accumulates into target pitch and yaw measured from the starting
 * rotation and is scaled down by the zoom slider value. The transform eases toward that target
 * using unscaled time, so it keeps turning when timeScale is 0. A touch that begins in the left
 * fifth of the screen is reserved for zooming and does not turn the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLook : MonoBehaviour
{
	public PlayScreenController PlayScreenCtrl;

	public Slider ZoomSlider;

	private float PlayerYTargetAngle;
	private float PlayerXTargetAngle;

	private float OffsetX;
	private float OffsetY;
	private bool DontMove = false;

	private PlayerLookLimit PlayerLimit;

	private int ZoomTouchId = int.MinValue;

	void Start ()
	{
		OffsetX = transform.rotation.eulerAngles.x;
		OffsetY = transform.rotation.eulerAngles.y;
		PlayerLimit = GameObject.FindGameObjectWithTag ("PlayerPos").GetComponent<PlayerLookLimit> ();
	}

	void Update ()
	{
		if (!PlayScreenCtrl.IsGameStarted || DontMove)
			return;			

		if (Input.GetAxisRaw ("Horizontal") != 0 || Input.GetAxisRaw ("Vertical") != 0) {
			// Dividing by the zoom value slows turning when zoomed in; for example, a zoom of 2
			// halves the rate.
			PlayerYTargetAngle += Input.GetAxisRaw ("Horizontal") * 100f * Time.unscaledDeltaTime / ZoomSlider.value;
			PlayerXTargetAngle -= Input.GetAxisRaw ("Vertical") * 100f * Time.unscaledDeltaTime / ZoomSlider.value;
		}

		if (Input.touches.Length > 0) {
			foreach (Touch t in Input.touches) {
				if (t.phase == TouchPhase.Began) {
					if (t.position.x < Screen.width * 0.2f)
						ZoomTouchId = t.fingerId;
				}
				if (t.phase == TouchPhase.Moved && t.fingerId != ZoomTouchId) {
					Vector2 deltaPos = t.deltaPosition;
					PlayerYTargetAngle += deltaPos.x * 30f * Time.unscaledDeltaTime / ZoomSlider.value;
					PlayerXTargetAngle -= deltaPos.y * 30f * Time.unscaledDeltaTime / ZoomSlider.value;
				}
                // int.MinValue marks that no finger is reserved, so every touch can turn the view
                // again.
                if ((t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) && t.fingerId == ZoomTouchId)
                    ZoomTouchId = int.MinValue;
			}
		}

		// Limits are offsets from the start angles. left and up are stored as positive numbers and
		// negated below, so left 30 lets yaw go down to -30.
		if (PlayerYTargetAngle > PlayerLimit.right)
			PlayerYTargetAngle = PlayerLimit.right;

		if (PlayerYTargetAngle < PlayerLimit.left * -1)
			PlayerYTargetAngle = PlayerLimit.left * -1;

		if (PlayerXTargetAngle > PlayerLimit.down)
			PlayerXTargetAngle = PlayerLimit.down;

		if (PlayerXTargetAngle < PlayerLimit.up * -1)
			PlayerXTargetAngle = PlayerLimit.up * -1;

		transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (PlayerXTargetAngle + OffsetX, PlayerYTargetAngle + OffsetY, 0), Time.unscaledDeltaTime * 3);
	}

	internal void LockMove (bool locked)
	{
		DontMove = locked;
	}
}
