/*
 * Holds the scene anchors for a two-sided table, each side with left, right and center points for
 * characters, attacks, arrows and camera views, behind one shared instance. On Start it takes the
 * camera manager's shared instance and blends the camera to side A's center view. Camera moves and
 * shakes are passed to that manager and skipped when it is absent. GetAtkPosition maps a side and
 * position to an attack anchor, and GuideShow places and turns the guide arrow from where the
 * character stands and where it aims.
 */
using UnityEngine;

public class TableTemplate : MonoBehaviour
{
    public static TableTemplate instance = null;

    public Transform A_Left_Char;
    public Transform A_Right_Char;
    public Transform A_Left_Char_Forhand;
    public Transform A_Right_Char_Forhand;
    public Transform A_Left_Atk;
    public Transform A_Right_Atk;
    public Transform A_Center_Atk;

    public Transform A_Pet;

    public Transform A_CameraLeft;
    public Transform A_CameraCenter;
    public Transform A_CameraRight;
    public Transform A_CameraServe;

    public Transform A_CameraLeft_Chance;
    public Transform A_CameraCenter_Chance;
    public Transform A_CameraRight_Chance;

    public Transform B_Left_Char;
    public Transform B_Right_Char;
    public Transform B_Left_Char_Forhand;
    public Transform B_Right_Char_Forhand;
    public Transform B_Left_Atk;
    public Transform B_Right_Atk;
    public Transform B_Center_Atk;

    public Transform B_Pet;

    public Transform B_CameraLeft;
    public Transform B_CameraCenter;
    public Transform B_CameraRight;
    public Transform B_CameraServe;

    public Transform B_CameraLeft_Chance;
    public Transform B_CameraCenter_Chance;
    public Transform B_CameraRight_Chance;

    public GameObject Arrow;
    public Transform A_Left_Arrow;
    public Transform A_Right_Arrow;
    public Transform A_Center_Arrow;

    public Transform B_Left_Arrow;
    public Transform B_Right_Arrow;
    public Transform B_Center_Arrow;

    public GameObject Arrow_Guide;

    public GameObject Testball;

    public GameObject centerTable;

    /// <summary>
    /// Fetched in Start, after the Awake calls of the loaded scene have run, so the manager's
    /// instance is already set if that manager exists.
    /// </summary>
    private CameraMamanger cameraManager;
    
    void Awake()
    {
        // The first instance to wake becomes shared; OnDestroy clears the reference only when the
        // destroyed object is that instance.
        if (instance == null)
        {
            instance = this;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    void Start()
    {
        cameraManager = CameraMamanger.instance;

        // Blends to side A's center camera with a blend value of 0.1.
        MoveCameraWithBlend(A_CameraCenter, 0.1f);

        SetActivePlayers();
    }

    /// <summary>
    /// Does nothing when centerTable is unassigned or already hidden; ShowTable mirrors this for
    /// showing.
    /// </summary>
    public void HideTable()
    {
        if(centerTable != null)
        {
            if (centerTable.gameObject.activeSelf)
            {
                centerTable.gameObject.SetActive(false);
            }
        }
    }

    public void ShowTable()
    {
        if (centerTable != null)
        {
            if (!centerTable.gameObject.activeSelf)
            {
                centerTable.gameObject.SetActive(true);
            }
        }
    }

    private void SetActivePlayers()
    {
    }

    public void MoveCameraWithBlend(Transform pTransform, float pBlend)
    {
        if(cameraManager != null)
            cameraManager.MoveCameraWithBlend(pTransform, pBlend);
    }

    public void ShakeCamera(float pDuration, float pCount, float pAmount)
    {
        if (cameraManager != null)
            cameraManager.Shake(pDuration, pCount, pAmount);
    }

    /// <summary>
    /// Any position other than LEFT or RIGHT maps to the center anchor, and any team other than A,
    /// including DEFAULT, maps to side B.
    /// </summary>
    public Vector3 GetAtkPosition(TEAM pTeam, P_POSITION pPostion)
    {
        if (TEAM.A == pTeam)
        {
            if (P_POSITION.LEFT == pPostion)
                return A_Left_Atk.position;
            else if (P_POSITION.RIGHT == pPostion)
                return A_Right_Atk.position;
            else
                return A_Center_Atk.position;
        }
        else
        {
            if (P_POSITION.LEFT == pPostion)
                return B_Left_Atk.position;
            else if (P_POSITION.RIGHT == pPostion)
                return B_Right_Atk.position;
            else
                return B_Center_Atk.position;
        }
    }

    /// <summary>
    /// The arrow sits at x 1 for a left character, -1 for a right one and 0 for center, always at
    /// height 1 and depth 2.2. The yaw is 180 when the target matches the character's own column
    /// and moves away from 180 toward the target; e.g. left aiming right gives 205. A character
    /// position outside the three leaves the arrow where it was.
    /// </summary>
    public void GuideShow(P_POSITION pCharPostion, P_POSITION pTargetPosition)
    {
        if (pCharPostion == P_POSITION.LEFT)
        {
            if (pTargetPosition == P_POSITION.CENTER)
            {
                Arrow_Guide.transform.SetPositionAndRotation(new Vector3(1, 1, 2.2f), Quaternion.Euler(new Vector3(0, 195, 0)));
            }
            else if (pTargetPosition == P_POSITION.RIGHT)
            {
                Arrow_Guide.transform.SetPositionAndRotation(new Vector3(1, 1, 2.2f), Quaternion.Euler(new Vector3(0, 205, 0)));
            }

            // This is a separate if rather than part of the chain above, but the three target
            // values exclude each other, so only one placement happens.
            if (pTargetPosition == P_POSITION.LEFT)
            {
                Arrow_Guide.transform.SetPositionAndRotation(new Vector3(1, 1, 2.2f), Quaternion.Euler(new Vector3(0, 180, 0)));
            }
        }
        else if (pCharPostion == P_POSITION.RIGHT)
        {
            if (pTargetPosition == P_POSITION.CENTER)
            {
                Arrow_Guide.transform.SetPositionAndRotation(new Vector3(-1, 1, 2.2f), Quaternion.Euler(new Vector3(0, 165, 0)));
            }
            else if (pTargetPosition == P_POSITION.RIGHT)
            {
                Arrow_Guide.transform.SetPositionAndRotation(new Vector3(-1, 1, 2.2f), Quaternion.Euler(new Vector3(0, 180, 0)));
            }

            if (pTargetPosition == P_POSITION.LEFT)
            {
                Arrow_Guide.transform.SetPositionAndRotation(new Vector3(-1, 1, 2.2f), Quaternion.Euler(new Vector3(0, 155, 0)));
            }
        }
        else if (pCharPostion == P_POSITION.CENTER)
        {
            if (pTargetPosition == P_POSITION.CENTER)
            {
                Arrow_Guide.transform.SetPositionAndRotation(new Vector3(0, 1, 2.2f), Quaternion.Euler(new Vector3(0, 180, 0)));
            }
            else if (pTargetPosition == P_POSITION.RIGHT)
            {
                Arrow_Guide.transform.SetPositionAndRotation(new Vector3(0, 1, 2.2f), Quaternion.Euler(new Vector3(0, 195, 0)));
            }

            if (pTargetPosition == P_POSITION.LEFT)
            {
                Arrow_Guide.transform.SetPositionAndRotation(new Vector3(0, 1, 2.2f), Quaternion.Euler(new Vector3(0, 165, 0)));
            }
        }
      
    }
}
