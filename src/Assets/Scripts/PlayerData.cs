/// <summary>
/// A serializable snapshot of PlayerMovement's jump state and position, with the position stored as
/// a plain float array.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public bool _isGrounded;
    public bool _isJumping;
    public float[] _position;
    public float _jump;
    public int _jumpCount;


    public PlayerData(PlayerMovement player)
    {
        _jump = player._jump;
        _jumpCount = player._jumpCount;
        _isJumping = player._isJumping;
        _isGrounded = player._isGrounded;
        // The array order is x, y, z, and a loader must read it back in that order.
        _position = new float[3];
        _position[0] = player.transform.position.x;
        _position[1] = player.transform.position.y;
        _position[2] = player.transform.position.z;
    }
}
