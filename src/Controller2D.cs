using UnityEngine;

/// <summary>
/// Moves its object by rays cast from the edges of its box: a move is cut short where it would enter a solid
/// collider on collisionMask, and the sides that were met are flagged in collisions. A platform tagged
/// "Through" is one-way: it is passed from below, and dropped through while input.y is -1.
/// </summary>
[RequireComponent (typeof (BoxCollider2D))]
public class Controller2D : MonoBehaviour
{
    public LayerMask collisionMask;
    public float skinWidth = .015f;
    public int horizontalRayCount = 4;
    public int verticalRayCount = 4;

    public struct CollisionInfo
    {
        public bool above, below;
        public bool left, right;
    }

    [HideInInspector]
    public CollisionInfo collisions;

    /// <summary>
    /// False moves the object freely, through everything, as after Player.Kill.
    /// </summary>
    [HideInInspector]
    public bool HandlePhysic = true;

    private BoxCollider2D _box;
    private float _faceDir = 1;
    private bool _fallingThroughPlatform = false;

    void Awake()
    {
        _box = GetComponent<BoxCollider2D>();
    }

    public void Move(Vector2 moveAmount, Vector2 input, bool standingOnPlatform = false)
    {
        collisions = new CollisionInfo();

        if (HandlePhysic)
        {
            if (moveAmount.x != 0)
            {
                _faceDir = Mathf.Sign(moveAmount.x);
            }
            // Walls are looked for on the facing side even when standing still, so a wall slide holds.
            _horizontalCollisions(ref moveAmount);
            _verticalCollisions(ref moveAmount, input);
        }

        transform.Translate(moveAmount);

        if (standingOnPlatform)
        {
            collisions.below = true;
        }
    }

    Bounds _innerBounds()
    {
        Bounds bounds = _box.bounds;
        bounds.Expand(skinWidth * -2);
        return bounds;
    }

    void _horizontalCollisions(ref Vector2 moveAmount)
    {
        Bounds bounds = _innerBounds();
        // Reaches a little past the skin, so a wall just touched is still found when standing still.
        float rayLength = Mathf.Max(Mathf.Abs(moveAmount.x), 2 * skinWidth) + skinWidth;
        float originX = _faceDir > 0 ? bounds.max.x : bounds.min.x;

        for (int i = 0; i < horizontalRayCount; i++)
        {
            Vector2 origin = new Vector2(originX, bounds.min.y + bounds.size.y * i / (horizontalRayCount - 1));
            RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.right * _faceDir, rayLength, collisionMask);
            if (!hit || hit.distance == 0 || hit.collider.tag == "Through")
                continue;

            moveAmount.x = (hit.distance - skinWidth) * _faceDir;
            rayLength = hit.distance;
            collisions.left = _faceDir < 0;
            collisions.right = _faceDir > 0;
        }
    }

    void _verticalCollisions(ref Vector2 moveAmount, Vector2 input)
    {
        Bounds bounds = _innerBounds();
        float directionY = moveAmount.y > 0 ? 1 : -1;
        float rayLength = Mathf.Max(Mathf.Abs(moveAmount.y), skinWidth) + skinWidth;
        float originY = directionY > 0 ? bounds.max.y : bounds.min.y;

        for (int i = 0; i < verticalRayCount; i++)
        {
            Vector2 origin = new Vector2(bounds.min.x + bounds.size.x * i / (verticalRayCount - 1) + moveAmount.x, originY);
            RaycastHit2D hit = Physics2D.Raycast(origin, new Vector2(0, directionY), rayLength, collisionMask);
            if (!hit)
                continue;

            if (hit.collider.tag == "Through")
            {
                if (directionY > 0 || hit.distance == 0 || _fallingThroughPlatform)
                    continue;
                if (input.y == -1)
                {
                    // Keeps falling for a moment after the key is let go, until the feet are inside the platform.
                    _fallingThroughPlatform = true;
                    Invoke("_resetFallingThroughPlatform", .5f);
                    continue;
                }
            }

            moveAmount.y = (hit.distance - skinWidth) * directionY;
            rayLength = hit.distance;
            collisions.below = directionY < 0;
            collisions.above = directionY > 0;
        }
    }

    void _resetFallingThroughPlatform()
    {
        _fallingThroughPlatform = false;
    }
}
