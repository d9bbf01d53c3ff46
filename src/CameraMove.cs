/*
 * Moves a camera along a list of CameraNode poses, blending position and rotation from the
 * camera's current pose to each node in turn. Enabling the object starts the run at the first or
 * last node, and Update advances it frame by frame. After the final node, MoveEnd snaps the camera
 * to it, raises OnCameraMoveFinished and deactivates the object, so Play re-enables it for the
 * next run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class CameraMove : MonoBehaviour
{
    public List<CameraNode> pathNode = new List<CameraNode>();
    public bool playBackward = false;
    public Camera mainCam;

    public bool startFromFirst = true;

    public UnityEvent OnCameraMoveFinished;
    Vector3 _toPos;
    Vector3 _fromPos;

    Quaternion _fromRotate;
    Quaternion _toRotate;

    float _elapsedTime;

    float _time2Next;
    int _idx;
    bool _moving;

    /// <summary>
    /// Node cameras other than the one tagged MainCamera are switched off, so the nodes serve only
    /// as poses.
    /// </summary>
    void Start()
    {
        foreach (CameraNode node in pathNode)
        {
            if (!node.tag.Equals("MainCamera"))
            {
                node.GetComponent<Camera>().enabled = false;
            }
        }
    }

    private void OnEnable()
    {
        _idx = 0;
        if (playBackward)
        {
            // A backward run snaps to the last node at once, so its first blend heads for the node
            // before that one.
            _idx = pathNode.Count - 1;
            if (mainCam != null)
            {
                mainCam.transform.position = pathNode[_idx].transform.position;
                mainCam.transform.rotation = pathNode[_idx].transform.rotation;
            }
        }
        else
        {
            if (startFromFirst)
            {
                // A zero duration makes Update use t = 1 on the first frame, so the camera jumps
                // to the first node instead of blending.
                pathNode[0].dulation = 0.0f;
            }
        }

        SetNextNode();
    }

    // Update is called once per frame
    void Update()
    {
        // _moving marks that a target node is set.
        if (_moving && mainCam != null)
        {
            // The camera blends from the start pose to the target node over the node's duration,
            // then advances to the next node.
            _elapsedTime += Time.deltaTime;
            float t = _time2Next > 0.0f ? Mathf.Clamp01(_elapsedTime / _time2Next) : 1.0f;
            mainCam.transform.position = Vector3.Lerp(_fromPos, _toPos, t);
            mainCam.transform.rotation = Quaternion.Slerp(_fromRotate, _toRotate, t);
            if (t >= 1.0f)
            {
                SetNextNode();
            }
        }
    }

    public void Play(bool isBackward)
    {
        playBackward = isBackward;
        
        if (!isActiveAndEnabled)
        {
            gameObject.SetActive(true);
        }
        else
        {
            // Unity does not call OnEnable on an object that is already active, so it is called
            // directly here to restart the run.
            OnEnable();            
        }
    }

    void SetNextNode()
    {
        // The start pose is the camera's actual pose at this moment, so each segment begins
        // wherever the previous one ended.
        _elapsedTime = 0.0f;
        if(mainCam != null)
        {
            _fromPos = mainCam.transform.position;
            _fromRotate = mainCam.transform.rotation;
        }

        if (!playBackward)
        {
            if (pathNode.Count > _idx)
            {
                _toPos = pathNode[_idx].transform.position;
                _toRotate = pathNode[_idx].transform.rotation;
                _time2Next = pathNode[_idx].dulation;
                _idx++;
                _moving = true;
            }
            else
            {
                MoveEnd();
            }
        }
        else
        {
            if (0 < _idx)
            {
                _toPos = pathNode[_idx - 1].transform.position;
                _toRotate = pathNode[_idx - 1].transform.rotation;
                // Going backward, the segment from node _idx to node _idx - 1 uses node _idx's
                // duration; with three nodes, for example, the move from 2 to 1 takes node 2's
                // time.
                _time2Next = pathNode[_idx].dulation;
                _idx--;
                _moving = true;
            }
            else
            {
                MoveEnd();
            }
        }
    }

    void MoveEnd()
    {
        mainCam.transform.position = _toPos;
        mainCam.transform.rotation = _toRotate;
        
        _toPos = Vector3.zero;
        _moving = false;
        if (OnCameraMoveFinished != null)
            OnCameraMoveFinished.Invoke();
        gameObject.SetActive(false);
    }
}
