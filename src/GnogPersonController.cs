using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
	/// <summary>
	/// Free-flying first-person controller for looking round a level: the "Horizontal" and
	/// "Vertical" axes (WASD or the arrows) move it along its own right and forward at m_WalkSpeed
	/// units a second, and "Mouse X" and "Mouse Y" turn it through m_MouseLook.
	/// </summary>
	public class GnogPersonController : MonoBehaviour
	{
		/// <summary>
		/// Mouse look: each unit of mouse axis aims the view by sensitivity degrees, and the view
		/// follows the aim with a lag of about smoothTime seconds. It never tips past straight up or
		/// down.
		/// </summary>
		[System.Serializable]
		public class MouseLook
		{
			public float sensitivity = 2.0f;
			public float smoothTime = 0.2f;

			float aimYaw;
			float aimPitch;
			float yaw;
			float pitch;
			float yawSpeed;
			float pitchSpeed;

			public void LookRotation(Transform xfm)
			{
				aimYaw += Input.GetAxis("Mouse X") * sensitivity;
				aimPitch = Mathf.Clamp(aimPitch - Input.GetAxis("Mouse Y") * sensitivity, -90.0f, 90.0f);
				yaw = Mathf.SmoothDamp(yaw, aimYaw, ref yawSpeed, smoothTime);
				pitch = Mathf.SmoothDamp(pitch, aimPitch, ref pitchSpeed, smoothTime);
				xfm.localRotation = Quaternion.Euler(pitch, yaw, 0.0f);
			}
		}

		public float m_WalkSpeed = 1.0f;
		public MouseLook m_MouseLook = new MouseLook();

		void Update()
		{
			m_MouseLook.LookRotation(transform);
			Vector3 move = transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical");
			transform.position += move * m_WalkSpeed * Time.deltaTime;
		}
	}
}
