/*
 * Moves this object at constant speed from its parent's origin to the camera manager's anchor over
 * a given time. Play sets up and activates it, Update advances it each frame, and Stop hides it
 * and returns it to its local origin.
 */
using UnityEngine;

public class ObjectMover : MonoBehaviour
{
    private Vector3 _from;
    private Vector3 _to;
    private Vector3 _delta;
    private bool _isMoving;
    private float _elapsedTime;
    private float _duration;

    // 毎フレーム呼ばれます。
    void Update()
    {
        if (_isMoving)
        {
            // 差分実行。
            _elapsedTime += Time.deltaTime;
            this.transform.position += _delta * Time.deltaTime;
            if (_elapsedTime >= _duration)
            {
                Stop();
            }
        }
    }

    // 発動させたい時に呼びます。
    public void Play(float duration)
    {
        this.transform.localPosition = Vector3.zero;
        this.transform.rotation = Quaternion.identity;
        _from = this.transform.position;
        var anchor = CameraMamanger.instance._anchor;
        if (anchor != null)
        {
            _to = anchor.transform.position;
            // Velocity in world units per second, so duration must be nonzero; a start at (0,0,0),
            // anchor at (4,0,0) and duration 2 give (2,0,0).
            _delta = (_to - _from) / duration;
            _duration = duration;
            _elapsedTime = 0;
            _isMoving = true;
            this.gameObject.SetActive(true);
        }
    }

    public void Stop()
    {
        this.gameObject.SetActive(false);
        _isMoving = false;
        _duration = 0;
        _elapsedTime = 0;
        this.transform.localPosition = Vector3.zero;
    }
}
