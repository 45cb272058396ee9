using UnityEngine;

/// <summary>
/// Follows the player's x each frame, leading by aheadDistance on the side the player faces.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    public static PlayerCamera instance = null;

    public float aheadDistance = 4f;
    private bool _isFacingRight = true;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }
    }

    void LateUpdate()
    {
        float x = Player.instance.getX() + (_isFacingRight ? aheadDistance : -aheadDistance);
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }

    public void changeFace(bool isRight)
    {
        _isFacingRight = isRight;
    }

    public float getX()
    {
        return transform.position.x;
    }
}
