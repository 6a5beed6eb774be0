/*
 * Gathers the necklaces of a jewelry container and observes them and the beads dropped on them. A
 * bead's drag and idle states become remove, shift, insert or delete steps on the closest
 * necklace. The controller passes necklace and bead changes on to its own observers as
 * eNecklaceEvents. It sends eNecklaceState only when the all-full state actually changes.
 * CurrentBead follows the bead being handled and is cleared when a slide ends, an insert ends, a
 * bead is deleted, or any other subject notifies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NecklaceController : SubjectObserver
{
    public enum eNecklaceEvents
    {
        SLIDE_STARTED,
        SLIDE_ENDED,
        NEW,
        DELETED,
        SHIFTED,
        INSERTED
    }

    public enum eNecklaceState
    {
        FULL,
        NOT_FULL
    }

    private List<Necklace> m_Necklaces = new List<Necklace>();
    public List<Necklace> Necklaces
    {
        get { return m_Necklaces; }
    }

    public Transform m_NecklaceAnchor;
    public bool m_SeparateJewelryRenders = false;
    private Bead m_CurrentBead = null;
    public Bead CurrentBead
    {
        get
        {
            return m_CurrentBead;
        }

        set
        {
            if (m_CurrentBead == value)
            {
                return;
            }

            m_CurrentBead = value;
        }
    }

    /// <summary>
    /// Container from the most recent AddNecklaces call; ClearNecklaces destroys its game object.
    /// </summary>
    private JewelryContainer m_CurrentNecklaceContainer = null;

    /// <summary>
    /// Last full/not-full state sent, so that SendNecklaceState reports only changes.
    /// </summary>
    private bool m_NecklaceWasPreviouslyFull = false;

    /// <summary>
    /// True only when every necklace is full; with no necklaces the loop never runs and it is true.
    /// </summary>
    public bool NecklaceIsFull
    {
        get
        {
            bool res = true;
            foreach (Necklace necklace in Necklaces)
            {
                res &= necklace.NecklaceFull;
            }

            return res;
        }
    }

    /// <summary>
    /// Registers as observer of each necklace in the container that is not yet tracked, so calling
    /// it twice with the same container adds no duplicates.
    /// </summary>
    public void AddNecklaces(JewelryContainer container)
    {
        m_CurrentNecklaceContainer = container;
        foreach (Necklace necklace in container.m_Necklaces)
        {
            if (!(m_Necklaces.Contains(necklace)))
            {
                m_Necklaces.Add(necklace);
                necklace.RegisterObserver(this);
            }
        }
    }
    
    /// <summary>
    /// Unregisters from and forgets every necklace, then destroys the current container immediately
    /// rather than at frame end.
    /// </summary>
    public void ClearNecklaces()
    {
        foreach (Necklace necklace in m_Necklaces)
        {
            necklace.UnregisterObserver(this);
        }

        m_Necklaces.Clear();
        if (m_CurrentNecklaceContainer != null)
        {
            GameObject.DestroyImmediate(m_CurrentNecklaceContainer.gameObject);
        }
    }

    /// <summary>
    /// Places the bead on the first necklace that is not full, in list order. A new bead raises NEW
    /// once and its new flag is then cleared. If every necklace is full, the bead is unregistered
    /// and destroyed.
    /// </summary>
    public void AddBead(Bead bead)
    {
        // Find a necklace that's not full and add the bead
        bool added = false;
        foreach (Necklace necklace in m_Necklaces)
        {
            if (!necklace.NecklaceFull)
            {
                necklace.AddBead(bead, false);
                added = true;
                if (bead.IsNewBead)
                {
                    NotifyObservers(eNecklaceEvents.NEW);
                    bead.IsNewBead = false;
                }

                break;
            }
        }

        // Somehow, the necklace is full at this point! Remove
        if (!added)
        {
            bead.UnregisterObserver(this);
            GameObject.Destroy(bead.gameObject);
        }
    }
    
    /// <summary>
    /// Measures the distance from the position to the nearest point on each necklace's Bezier
    /// chain. A tie keeps the earlier necklace, and an empty list returns null.
    /// </summary>
    public Necklace FindClosestNecklace(Vector2 position)
    {
        Necklace closest = null;
        float closestDist = Single.MaxValue;

        foreach (Necklace necklace in m_Necklaces)
        {
            float dist = Vector2.Distance(position, necklace.m_Chain.m_Bezier.ClosestPointOnBezier(position));
            if (dist < closestDist)
            {
                closestDist = dist;
                closest = necklace;
            }
        }
        
        return closest;
    }
    
    /// <summary>
    /// True for an empty list as well as when no necklace holds a bead.
    /// </summary>
    public bool AreAllNecklacesEmpty()
    {
        foreach (Necklace necklace in m_Necklaces)
        {
            if (necklace.Beads.Count > 0)
            {
                return false;
            }
        }
        
        return true;
    }

    public void EnableAllBeads()
    {
        foreach (Necklace necklace in m_Necklaces)
        {
            necklace.EnableAllBeads();
        }
    }

    public void DisableAllBeads()
    {
        foreach (Necklace necklace in m_Necklaces)
        {
            necklace.DisableAllBeads();
        }
    }

#region SubjectObserver implementation
    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify (subject, args);
        
        // Bead notifications are acted on only when the args are a dictionary and the bead is
        // enabled; a dictionary without "State" is ignored.
        if (subject is Bead)
        {
            Bead bead = (Bead)subject;
            
            if (args is Dictionary<string, object> && bead.IsEnabled)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)args;
                
                if (dict.ContainsKey("State"))
                {
                    Bead.eBeadState state = (Bead.eBeadState)dict["State"];
                    
                    //Find closest necklace
                    Necklace necklace = FindClosestNecklace(bead.transform.position);

                    if (state == Bead.eBeadState.DRAGGING)
                    {
                        // Dragging takes the bead off every necklace first, so it is never counted
                        // twice. If the bead is inside the closest necklace's safe zone, the beads
                        // there shift to open a gap. Every other necklace, or every necklace when
                        // there is no gap, drops its shift.
                        CurrentBead = bead;
                        bead.ClosestNecklace = necklace;
                        // Was this bead already on a necklace? Remove if so
                        foreach (Necklace neck in m_Necklaces)
                        {
                            neck.RemoveBead(bead);
                        }
                        
                        bool insertingInNecklace = false;
                        if (necklace.IsInSafeZone(bead.transform.position))
                        {
                            necklace.ShiftBeadsAtClosestOpening(bead);
                            insertingInNecklace = true;
                        }

                        foreach (Necklace neck in m_Necklaces)
                        {
                            if ((!insertingInNecklace || neck != necklace))
                            {
                                neck.RemoveShift();
                            }
                        }

                        SendNecklaceState();
                    }
                    else if (state == Bead.eBeadState.IDLE)
                    {
                        if (necklace.IsInSafeZone(bead.transform.position))
                        {
                            // Not yet in necklace? Add if necessary
                            if (!necklace.Beads.Contains(bead))
                            {
                                // An empty necklace gets AddBead; one that already has beads gets
                                // InsertBead at the drop point.
                                if (necklace.Beads.Count > 0)
                                {
                                    necklace.InsertBead(bead);
                                }
                                else
                                {
                                    necklace.AddBead(bead, true);
                                }

                                if (bead.IsNewBead)
                                {
                                    NotifyObservers(eNecklaceEvents.NEW);
                                    bead.IsNewBead = false;
                                }
                            }
                        }
                    }

                    // After any idle placement, the bead is taken off every necklace whose safe
                    // zone doesn't hold it. If no necklace's zone holds it, the bead is destroyed
                    // and DELETED is raised.
                    if (state == Bead.eBeadState.IDLE)
                    {
                        // Are we out of bounds of all necklaces? Remove if so
                        bool inSomeNeckSafeZone = false;
                        foreach (Necklace neck in m_Necklaces)
                        {
                            if (!neck.IsInSafeZone(bead.transform.position))
                            {
                                neck.RemoveBead(bead);
                            }
                            else
                            {
                                inSomeNeckSafeZone = true;
                            }
                        }

                        if(!inSomeNeckSafeZone){
                            GameObject.Destroy(bead.gameObject);
                            NotifyObservers(eNecklaceEvents.DELETED);
                            CurrentBead = null;
                        }
                    }
                }
            }
        }

        else if (subject is Necklace)
        {
            if (args is Necklace.eBeadSlide)
            {
                Necklace.eBeadSlide state = (Necklace.eBeadSlide)args;

                // Slide events are passed on as SLIDE_STARTED, SLIDE_ENDED or INSERTED; ENDED and
                // NO_SLIDE also finish handling of the current bead.
                if (state == Necklace.eBeadSlide.STARTED)
                {
                    NotifyObservers(eNecklaceEvents.SLIDE_STARTED);
                }
                else if (state == Necklace.eBeadSlide.ENDED)
                {
                    NotifyObservers(eNecklaceEvents.SLIDE_ENDED);
                    CurrentBead = null;
                }
                else if (state == Necklace.eBeadSlide.NO_SLIDE)
                {
                    NotifyObservers(eNecklaceEvents.INSERTED);
                    CurrentBead = null;
                }
            }
            else if (args is Necklace.eBeadEvents)
            {
                if (((Necklace.eBeadEvents)args) == Necklace.eBeadEvents.DELETED)
                {
                    NotifyObservers (eNecklaceEvents.DELETED);
                }
                else if (((Necklace.eBeadEvents)args) == Necklace.eBeadEvents.SHIFTED)
                {
                    NotifyObservers (eNecklaceEvents.SHIFTED);
                }
                // Every bead event except SHIFTED may change how full the necklaces are, so the
                // full state is checked again.
                if(((Necklace.eBeadEvents)args) != Necklace.eBeadEvents.SHIFTED){
                    SendNecklaceState();
                }
            }
        }
        else
        {
            CurrentBead = null;
        }
    }

#endregion

    /// <summary>
    /// Sends FULL or NOT_FULL only on a change, e.g. two full checks in a row send one FULL, and
    /// the next not-full check sends one NOT_FULL.
    /// </summary>
    private void SendNecklaceState()
    {
        if (NecklaceIsFull && !m_NecklaceWasPreviouslyFull)
        {
            m_NecklaceWasPreviouslyFull = true;
            NotifyObservers(eNecklaceState.FULL);
        }
        else if (!NecklaceIsFull && m_NecklaceWasPreviouslyFull)
        {
            m_NecklaceWasPreviouslyFull = false;
            NotifyObservers(eNecklaceState.NOT_FULL);
        }
    }
}
