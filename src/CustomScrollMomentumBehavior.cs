/*
 * Extends the momentum scroller with a readable current speed, a way to start a momentum scroll at
 * a set speed, and a speed estimate taken while the finger drags.
 */
using UnityEngine;

public class CustomScrollMomentumBehavior : MomentumScrollBehaviour
{
    public CustomScrollMomentumBehavior( ScrollItemController scrollItemController )
        : base( scrollItemController )
    {
    }

    public float CurrentVelocity
    {
        get { return m_CurrentVelocity; }
    }

    public void ScrollAtSpeed( float velocity, float direction )
    {
        m_StartVelocity = velocity;
        m_CurrentVelocity = m_StartVelocity;
        // Only the sign of direction matters, and zero counts as negative.
        if ( direction > 0 )
        {
            m_ScrollDirectionModifier = 1;
        }
        else
        {
            m_ScrollDirectionModifier = -1;
        }
        
        m_IsScrollingMomentum = true;
        m_IsScrolling = true;
    }

    public override void OnScrollTouchMoved( ScrollTouchController scrollTouchCtrl )
    {
        base.OnScrollTouchMoved( scrollTouchCtrl );

        // Distance and time are both measured from the start of the drag, so 300 units in 0.5
        // seconds gives a speed of 600.
        float moveDistance = ( m_ScrollItemController.IsVertical ) ? ( scrollTouchCtrl.DragPositionOffSet.y - m_ScrollStartPosition.y ) : ( scrollTouchCtrl.DragPositionOffSet.x - m_ScrollStartPosition.x );
        float moveTime = ( Time.time - m_ScrollStartTime );
        
        // Skipped when either value is zero, which avoids dividing by zero and keeps the last
        // speed.
        if ( moveDistance == 0 || moveTime == 0 )
        {
            return;
        }

        m_CurrentVelocity = Mathf.Abs( moveDistance / moveTime );
    }
}
