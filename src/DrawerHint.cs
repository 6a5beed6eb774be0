/*
 * Plays a hint that slides a drawer up and down a set number of times using iTween ping-pong
 * moves, counting finished legs in an iTween completion callback.
 */
using UnityEngine;

public class DrawerHint : MonoBehaviour
{
    public Vector3 m_PositionUp = Vector3.zero;
    public float m_MoveSpeed = 100f;

    private int m_MovementCount = 0;


	public int m_NbOfMovements = 2;

    /// <summary>
    /// Resets the leg count and stops any running tween. If a TrayController is attached, the
    /// drawer first snaps to its hidden position.
    /// </summary>
    public void StartHint(float delay = 0f)
    {
        m_MovementCount = 0;
        iTween.Stop(gameObject);
        if (null != GetComponent<TrayController>())
        {
           gameObject.transform.localPosition = GetComponent<TrayController>().m_HiddenPosition;
        }

        iTween.MoveTo(gameObject, iTween.Hash("position", m_PositionUp, "islocal", true, "speed", m_MoveSpeed,
                                              "delay", delay, "easetype", iTween.EaseType.easeInOutQuad, "looptype", iTween.LoopType.pingPong,
                                              "oncomplete", "OnComplete", "oncompletetarget", gameObject));
    }

    public void StopHint()
    {
        iTween.Stop(gameObject);
    }

    /// <summary>
    /// Called when each ping-pong leg ends; m_NbOfMovements of 2 stops the tween after 4 legs,
    /// which is two up-and-down cycles.
    /// </summary>
    private void OnComplete()
    {
        ++m_MovementCount;

		if(m_MovementCount == m_NbOfMovements*2 ) {
			iTween.Stop(gameObject );	
		}
    }
}
