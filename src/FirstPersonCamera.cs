/*
 * Keeps the camera on a head transform in each LateUpdate, easing 10 percent of the way toward the
 * head's rotation per frame. While the runner falls and no layer-16 collider lies within 100 units
 * below, following stops until Follow() snaps the camera back.
 */
using UnityEngine;

public class FirstPersonCamera : MonoBehaviour
{
	public Transform head;
	public Vector3 away;
	public bool rotate;
    private bool dontFolow;
    public ParkourController controller;

	void Update()
	{
        if (dontFolow)
            return;

        if(controller.IsFalling())
        {
            Ray ray = new Ray();
            ray.origin = head.position;
            ray.direction = Vector3.down;
            RaycastHit hit;
            if(!Physics.Raycast(ray, out hit, 100, 1 << 16))
            {
                dontFolow = true;
            }
        }
	}

	void LateUpdate ()
	{
        if (dontFolow)
            return;

        transform.position = head.position;

		Quaternion r = Quaternion.identity;
		if(rotate)
		{
			// Turns the head rotation by the 90 degree angle from its forward to its right before
			// easing.
			r = Quaternion.FromToRotation(head.forward, head.right);
		}
		transform.rotation = Quaternion.Slerp(transform.rotation,r*head.rotation, 0.1f);
    }

    public void Follow()
    {
        dontFolow = false;
        transform.position = head.position;

        Quaternion r = Quaternion.identity;
        if (rotate)
        {
            r = Quaternion.FromToRotation(head.forward, head.right);
        }
        transform.rotation = Quaternion.Slerp(transform.rotation, r * head.rotation, 0.1f);
    }
}
