/*
 * When toggled on, places the info background at a fixed offset from this icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITecInfoPos : MonoBehaviour
{
    public Image bgTecInfoClick;

    public void ClickIcon( bool isOn )
    {
        if ( isOn == true )
        {
            bgTecInfoClick.transform.position = transform.position + new Vector3( -180f, 50f, 0 );
        }
    }
}
