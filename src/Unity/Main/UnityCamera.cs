/*
 * Holds the scene's "Main Camera" and offsets it from its starting position by a shake vector.
 */
using UnityEngine;

public class UnityCamera {
	public const float DEFAULT_RATIO = 0.5625f;
	public GameObject camera_object;
	public Camera camera;
	public Vector3 cam_position;
	public Vector3 cam_focus;
	public Quaternion cam_rotation;
	
	public float default_fov;
	public float default_ratio;
	
	private Vector3 default_pos;
	
	public UnityCamera() {
	}

	public void Init(float ratio) {
		camera_object = GameObject.Find("Main Camera");
		camera        = camera_object.GetComponent<Camera>();

		default_pos   = camera.transform.position;
		cam_position  = camera.transform.position;
		cam_rotation  = camera.transform.rotation;
	}

	public void UpdateCamera(Vector2 position, Vector2 shake) {
		// The position argument is ignored; the camera sits at its start position plus shake, with
		// shake's z taken as 0.
		cam_position = default_pos+(Vector3)shake;
		camera.transform.position = cam_position;
	}
}
