/*
 * Moves a box-collider body by a per-frame displacement and shortens that displacement wherever
 * raycasts find colliders in collisionMask. Move resets collisionInfo, rebuilds ray origins from
 * the collider bounds shrunk by skinWidth, clips vertical and then horizontal motion, and
 * translates. Callers read collisionInfo and grounded after each Move. Start must run first so
 * that the ray spacing exists.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider2D))]
public class Controller2D : MonoBehaviour {
	
	/// <summary>
	/// Rays start this far inside the box and are lengthened by the same amount, so they still
	/// reach a surface the box is already touching.
	/// </summary>
	const float skinWidth = .3f;

	BoxCollider2D collider;
	RaycastOrigins raycastOrigins;
	public CollisionInfo collisionInfo;

	public LayerMask collisionMask;

	float horizontalRaySpacing;
	float verticalRaySpacing;
	
	public bool grounded;
	
	public int horizontalRayCount = 4;
	public int verticalRayCount = 4;
	
	void Start() 
	{
		collider = GetComponent<BoxCollider2D> ();
		CalculateRaySpacing ();
	}
	
	public void Move(Vector3 velocity) 
	{
		collisionInfo.Reset ();
		UpdateRaycastOrigins ();

		if (velocity.y != 0) {
			VerticalCollisions(ref velocity);
		}

		if (velocity.x != 0) {
			HorizontalCollisions(ref velocity);
		}

		transform.Translate(velocity);
	} 

	void HorizontalCollisions(ref Vector3 velocity) {
		float directionX = Mathf.Sign (velocity.x);
		float rayLength = Mathf.Abs (velocity.x) + skinWidth;

		for (int i = 0; i < horizontalRayCount; i++) {
			Vector2 rayOrigin = (directionX == -1)?raycastOrigins.bottomLeft:raycastOrigins.bottomRight;
			rayOrigin += Vector2.up * (horizontalRaySpacing * i);
			RaycastHit2D hit = Physics2D.Raycast (rayOrigin, Vector2.right * directionX, rayLength, collisionMask);

			Debug.DrawRay(rayOrigin, Vector2.right * directionX * rayLength, Color.cyan);

			if (hit) {
			
				// Each hit stops the move skinWidth short of the surface and shortens the later
				// rays, so the nearest hit over all rays wins. For example, moving right 0.5 with
				// a wall 0.6 from the ray origin gives velocity.x = 0.3.
				velocity.x = (hit.distance - skinWidth) * directionX;
				rayLength = hit.distance;
				
				collisionInfo.left = directionX == -1;
				collisionInfo.right = directionX == 1;

			}
		}
	}

	void VerticalCollisions(ref Vector3 velocity) {
		float directionY = Mathf.Sign (velocity.y);
		float rayLength = Mathf.Abs (velocity.y) + skinWidth;
		
		for (int i = 0; i < verticalRayCount; i ++) {
			Vector2 rayOrigin = (directionY == -1)?raycastOrigins.bottomLeft:raycastOrigins.topLeft;
			// Offsetting by velocity.x casts from the box's horizontal position after this move,
			// before HorizontalCollisions has clipped it.
			rayOrigin += Vector2.right * (verticalRaySpacing * i + velocity.x);
			RaycastHit2D hit = Physics2D.Raycast (rayOrigin, Vector2.up * directionY, rayLength, collisionMask);

			Debug.DrawRay(rayOrigin, Vector2.up * directionY * rayLength, Color.cyan);

			if (hit) {
				
				velocity.y = (hit.distance - skinWidth) * directionY;
				rayLength = hit.distance;

				// grounded is written only on a hit, so it keeps its last value when no ray hits.
				grounded = collisionInfo.below = directionY == -1;
				collisionInfo.above = directionY == 1;

			}
		}
	}
	
	void UpdateRaycastOrigins() 
	{
		Bounds bounds = collider.bounds;
		bounds.Expand (skinWidth * -2);
		
		raycastOrigins.bottomLeft = new Vector2 (bounds.min.x, bounds.min.y);
		raycastOrigins.bottomRight = new Vector2 (bounds.max.x, bounds.min.y);
		raycastOrigins.topLeft = new Vector2 (bounds.min.x, bounds.max.y);
		raycastOrigins.topRight = new Vector2 (bounds.max.x, bounds.max.y);
	}
	
	void CalculateRaySpacing() 
	{
		Bounds bounds = collider.bounds;
		bounds.Expand (skinWidth * -2);
		
		horizontalRayCount = Mathf.Clamp (horizontalRayCount, 2, int.MaxValue);
		verticalRayCount = Mathf.Clamp (verticalRayCount, 2, int.MaxValue);
		
		// The clamp keeps the divisor at least 1; four rays on a 1.2 unit tall inner box are
		// spaced 0.4 apart.
		horizontalRaySpacing = bounds.size.y / (horizontalRayCount - 1);
		verticalRaySpacing = bounds.size.x / (verticalRayCount - 1);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "P2_Attack") 
		{
			Debug.Log ("Hit!");
		}
	}

	public struct CollisionInfo 
	{
		public bool above, below;
		public bool left, right;

		public void Reset() 
		{
			above = below = false;
			left = right = false;
		}
	}

	struct RaycastOrigins 
	{
		public Vector2 topLeft, topRight;
		public Vector2 bottomLeft, bottomRight;
	}
}
