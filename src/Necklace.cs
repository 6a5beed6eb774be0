using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps beads in order along the chain's Bezier and places each by a 0 to 1 ratio of the curve;
/// observers receive eBeadEvents and eBeadSlide notifications.
/// </summary>
public class Necklace : Subject
{
	public enum eBeadEvents
	{
		SHIFTED,
		DELETED,
		NEW
	};

	public enum eBeadSlide
	{
		STARTED,
		ENDED,
		NO_SLIDE
	};

	private const string CHAIN_PREFAB_PATH = "Prefabs/GameScene/Chains/";
	private const string EMPTY_BEAD_PREFAB_PATH = "Prefabs/GameScene/Beads/EmptyBead";
	private const float BEAD_FALLING_SPEED = 1f;
	public const float BEAD_MOVING_SPEED = 0.5f;
	private static float BEAD_Z_DEPTH = -1f;
	private const float BIGGEST_BEAD_WIDTH = 100f;
	
	public Chain m_Chain = null;
	private Bead m_EmptySpaceBead = null;
	private Bead m_CenteredSpacerBead = null;
	
	private LinkedList<Bead> m_Beads = new LinkedList<Bead>();
	public LinkedList<Bead> Beads
	{
		get { return m_Beads; }
	}
	public List<Bead> BeadsList
	{
		get 
		{
			List<Bead> beads = m_Beads.ToList();
			// The centered spacer only lays out the other beads, so it is left out here and in
			// NumBeads.
			if (beads.Contains( m_CenteredSpacerBead ))
			{
				beads.Remove( m_CenteredSpacerBead );
			}			
			return beads; 
		}
	}
	
	private float m_BiggestBeadWidth = BIGGEST_BEAD_WIDTH;
	public float BiggestBeadWidth
	{
		set { m_BiggestBeadWidth = value; }
	}
	
	public bool NecklaceFull
	{
		get 
		{
			switch( m_Chain.m_Alignment )
			{
			default:
				// A middle chain is full only when both ends are blocked; aligned chains grow from
				// one side, so only that end counts.
				return !CanAddOnTheLeft() && !CanAddOnTheRight();
			
			case Chain.eAlignment.LEFT_OR_TOP:
				return !CanAddOnTheRight();
			
			case Chain.eAlignment.RIGHT_OR_BOTTOM:
				return !CanAddOnTheLeft();
			}
		}
	}
	
	private string m_ChainPath = CHAIN_PREFAB_PATH;
	public string ChainPath
	{
		set { m_ChainPath = value; }
	}
	
	private int m_LastEmptyBeadIndex = -1;
	
	public int NumBeads
	{
		get 
		{ 
			if (null == m_CenteredSpacerBead)
			{
				return m_Beads.Count;
			}
			else
			{
				return m_Beads.Count - 1;
			}
		}
	}
	
	private void Update()
	{		
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}
		
		foreach( Bead bead in m_Beads )
		{
			if( bead.GoalRatioOnNecklace != bead.CurrentRatioOnNecklace )
			{
				bead.IsEnabled = false;
				
				// Direction is fixed before stepping so the overshoot test below compares against
				// the side the bead started from.
				bool increaseBeadRatio = bead.GoalRatioOnNecklace >= bead.CurrentRatioOnNecklace;
				if( increaseBeadRatio )
				{
					// Speed is in ratio per second: at speed 0.5 and modifier 1 a bead crosses
					// half the chain in one second.
					bead.CurrentRatioOnNecklace += Time.deltaTime * bead.Speed * m_Chain.m_BeadSpeedModifier;
				}
				else
				{
					bead.CurrentRatioOnNecklace -= Time.deltaTime * bead.Speed * m_Chain.m_BeadSpeedModifier;
				}

				if (bead.SlideInitiated)
				{
					// SlideInitiated is consumed here, so STARTED fires once per slide and ENDED
					// only for beads that passed through this.
					NotifyObservers( eBeadSlide.STARTED );
					bead.IsSliding = true;
					bead.SlideInitiated = false;
				}

				// Snaps on overshoot so the bead never oscillates around its goal; only then is it
				// re-enabled.
				if( ( increaseBeadRatio && bead.CurrentRatioOnNecklace >= bead.GoalRatioOnNecklace ) ||
					( !increaseBeadRatio && bead.CurrentRatioOnNecklace <= bead.GoalRatioOnNecklace ) )
				{
					bead.CurrentRatioOnNecklace = bead.GoalRatioOnNecklace;
					bead.IsEnabled = true;

					if (bead.IsSliding )
					{
						NotifyObservers( eBeadSlide.ENDED );						
						bead.IsSliding = false;
					}
				}

				SetBeadOnNecklace( bead, bead.CurrentRatioOnNecklace );
			}
		}
	}
	
	public bool IsInSafeZone( Vector2 position )
	{
		return m_Chain.IsInSafeZone( position );
	}
	
	/// <summary>
	///	Adds a bead on the necklace.
	/// The fromDrag parameter is used to differentiate the newly created beads from the already existing ones.
	/// Beads that are already created should be tested for buoyancy against neighbours, while newly created beads
	/// should be tested for exceeding the necklace limit.
	/// </summary>
	/// <param name="bead">The bead that will be added to the necklace.</param>
	/// <param name="fromDrag">Indicator of whether this bead was already on the screen.
	/// True if it was on the screen already, false if it comes from a pick up from the bank or a gift.</param>
	public void AddBead( Bead bead, bool fromDrag )
	{
		// Checks so that the bead is not added multiple times
		if( !m_Beads.Contains( bead ) )
		{
			// The right end is tried first, so on a middle chain beads go right until that end is
			// blocked.
			if( CanAddOnTheRight() )
			{
				if( fromDrag )
				{
					bead.CurrentRatioOnNecklace = GetClosestRatio( bead );
				}
				else
				{
					// New beads enter at the chain's end and slide to their goal; dragged beads
					// start where they were dropped, clamped to the usable range.
					bead.CurrentRatioOnNecklace = m_Chain.m_MaxRatio;
				}
				
				m_Beads.AddLast( bead );
				bead.transform.parent = this.transform;
			}
			else if( CanAddOnTheLeft() )
			{
				if( fromDrag )
				{
					bead.CurrentRatioOnNecklace = GetClosestRatio( bead );
				}
				else
				{
					bead.CurrentRatioOnNecklace = m_Chain.m_MinRatio;
				}
				
				m_Beads.AddFirst( bead );
				bead.transform.parent = this.transform;
			}
			else
			{
				// With no room at either end the bead is destroyed, not kept.
				Destroy( bead.gameObject );
				return;
			}
			
			// Raised before the goal ratios are set so that the next Update reports
			// eBeadSlide.STARTED once, when this bead begins to move.
			bead.SlideInitiated = true;
			SetBeadsGoalRatio();
			AutoDeleteExcessBeads( bead );
			NotifyObservers( eBeadEvents.NEW );
			// Set after SetBeadsGoalRatio, which resets every bead to BEAD_MOVING_SPEED; moving
			// this line earlier would make the new bead slide at the slower speed like the others.
			bead.Speed = BEAD_FALLING_SPEED;
		}
	}
	
	/// <summary>
	/// Inserts the specified bead on a reserved space without deleting excess beads on the necklace
	/// </summary>
	/// <param name="bead">Bead to insert on the necklace</param>
	public void InsertBead( Bead bead )
	{
		if( bead == null)
		{
			return;
		}
		
		if( m_EmptySpaceBead != null && m_Beads.Contains( m_EmptySpaceBead ) )
		{
			// The placeholder's node is reused so the bead takes its exact place in the order;
			// DestroyEmptyBead then no longer finds it in the list and only destroys its object.
			m_Beads.Find( m_EmptySpaceBead ).Value = bead;
			DestroyEmptyBead();
			// Reset so the next CheckForNewShift reports SHIFTED even if a new placeholder lands
			// at the same index.
			m_LastEmptyBeadIndex = -1; // reset it
			

			//we want to Notify empty space was removed if:
			// bead alignment is LEFT and target bead is the first bead
			// OR bead is RIGHT and target bead is the last bead
			// OR the chain is MIDDLE
			if( m_Beads.First.Value == bead || m_Beads.Last.Value == bead )
			{
				if( ((m_Chain.m_Alignment == Chain.eAlignment.LEFT_OR_TOP)  && m_Beads.First.Value == bead) ||
					((m_Chain.m_Alignment == Chain.eAlignment.RIGHT_OR_BOTTOM) && m_Beads.Last.Value  == bead) ||
					(m_Chain.m_Alignment == Chain.eAlignment.MIDDLE) )
				{
					SetBeadOnNecklaceWithoutAnimation( bead );
					NotifyObservers( eBeadSlide.NO_SLIDE );	// makes shadows appear
				}
				else
				{
					// At the far end of an aligned chain the bead slides in from where it was
					// dropped instead of snapping.
					bead.CurrentRatioOnNecklace = GetClosestRatio( bead );
					bead.SlideInitiated = true;
					// sliding action will notify ShadowController
				}
			}
			else
			{
				// position the inserted bead and notify for animation
				SetBeadOnNecklaceWithoutAnimation( bead );
				NotifyObservers( eBeadSlide.NO_SLIDE );	// makes shadows appear
			}
			
			bead.transform.parent = this.transform;
		}
		
		SetBeadsGoalRatio();
		AutoDeleteExcessBeads( bead );
		NotifyObservers( eBeadEvents.NEW );
	}
	
	public void RemoveBead( Bead bead )
	{
		if( m_Beads.Contains( bead ) )
		{
			// Only unlinks; the bead object is left for the caller to destroy or reuse.
			m_Beads.Remove( bead );
			SetBeadsGoalRatio();
		}
	}

	/// <summary>
	/// Shifts Beads depending on where the bead is dragged (closest vector)
	/// </summary>
	/// <param name="beadDragged">Bead being dragged</param>
	public void ShiftBeadsAtClosestOpening( Bead beadDragged )
	{
		if( m_Beads.Count > 0 )
		{
			Vector2 draggedBeadPosition = m_Chain.m_Bezier.ClosestPointOnBezier( beadDragged.transform.position );
			Bead targetBead = m_Beads.First.Value;
			float minDistance = float.MaxValue;
			foreach( Bead bead in m_Beads )
			{
				if( Vector2.Distance( draggedBeadPosition, bead.transform.position ) < minDistance )
				{
					targetBead = bead;
					minDistance = Vector2.Distance( draggedBeadPosition, bead.transform.position );
				}
			}
			// Edges are taken along the bead's local x axis from its collider center, so the side
			// test follows the bead's rotation on the curve.
			Vector3 leftSidePoint = targetBead.transform.TransformPoint( ( targetBead.collider as BoxCollider ).center - ( new Vector3( targetBead.Width() / 2, 0, 0 ) ) );
			Vector3 rightSidePoint = targetBead.transform.TransformPoint( ( targetBead.collider as BoxCollider ).center + ( new Vector3( targetBead.Width() / 2, 0, 0 ) ) );
			// A tie goes to the left side.
			bool touchLeft = Vector3.Distance( draggedBeadPosition, leftSidePoint ) <= Vector3.Distance( draggedBeadPosition, rightSidePoint );
			ShiftBeads( targetBead, beadDragged, touchLeft );
		}
	}
	
	/// <summary>
	/// Shift the beads on the necklace to free a spot for an incoming bead.
	/// The beads will switch dynamically.
	/// </summary>
	/// <param name="beadTouched">The bead next to which the new bead would be added.</param>
	/// <param name="beadInserted">The bead that will take the freed spot.</param>
	/// <param name="touchedLeft">If true add the new bead on the left of beadTouched, otherwise add it on the right.</param>
	public void ShiftBeads( Bead beadTouched, Bead beadInserted, bool touchedLeft )
	{
		// beadTouched must be on the necklace; otherwise index is -1 and ElementAt throws.
		int index = m_Beads.ToList().IndexOf( beadTouched );
		InsertEmptyBead( index, beadInserted, touchedLeft );
		SetBeadsGoalRatio();
		CheckForNewShift();
	}
	
	/// <summary>
	/// Removes a shift on the created by calling ShiftBeads
	/// </summary>
	public void RemoveShift()
	{
		// if user drops bead at open spot before getting a
		// shift notification, don't do anything
		if( m_EmptySpaceBead != null )
		{
			DestroyEmptyBead();
			SetBeadsGoalRatio();
			CheckForNewShift();
		}
	}
	
	/// <summary>
	///	This inserts a centered Spacer bead to the middle of the necklace
	///	the goal is to keep all pre-filled beads centered
	/// </summary>
	/// <param name="centeredSpacer">Centered spacer.</param>
	public void InsertCenteredSpacer( Bead centeredSpacer )
	{
		// We already have a centered spacer
		if( null != m_CenteredSpacerBead )
		{
			return;
		}

		// Needs at least one bead: on an empty list Find gets null and AddBefore throws.
		m_Beads.AddBefore( m_Beads.Find( GetMiddleBead() ), centeredSpacer );
		centeredSpacer.CurrentRatioOnNecklace = .5f;
		centeredSpacer.GoalRatioOnNecklace = .5f;
		SetBeadOnNecklace( centeredSpacer, .5f );
		centeredSpacer.transform.parent = this.transform;
		m_CenteredSpacerBead = centeredSpacer;
		CenterBeads();
	}
	
	public void RemoveCenteredSpacer()
	{
		if( null != m_CenteredSpacerBead )
		{
			RemoveBead( m_CenteredSpacerBead );
			m_CenteredSpacerBead = null;
			CenterBeads();
		}
	}
	
	public void CenterBeads()
	{
		// The placeholder is dropped first so it takes no space in the recentered layout.
		DestroyEmptyBead();
		foreach (Bead bead in m_Beads)
		{
			SetBeadOnNecklaceWithoutAnimation( bead );
		}
	}
	
	public void SwitchChain( string chainId )
	{
		if( m_Chain != null )
		{
			Destroy( m_Chain.gameObject );
		}
		
		InstantiateChain( chainId );
		// The Bezier must be built before CenterBeads reads positions from it.
		m_Chain.BuildBezier();
		CenterBeads();
	}
	
	public void SetLayer( string layerName )
	{
		int layerID = LayerMask.NameToLayer( layerName );
		// Without includeInactive, inactive children keep their old layer.
		Transform[] chainTransforms = this.GetComponentsInChildren<Transform>();
		
		foreach( Transform t in chainTransforms )
		{
			t.gameObject.layer = layerID;
		}
	}
	
	/// <summary>
	/// This function looks at the renderers contained by:
	/// - the chain's sprites
	/// - the necklaces beads
	/// to get the Length and Width of the necklace
	/// </summary>
	/// <returns>The necklace's dimensions.</returns>
	public Vector2 NecklaceDimensions()
	{
		float widthMaxValue = float.MinValue, widthMinValue = float.MaxValue, heightMaxValue = float.MinValue, heightMinValue = float.MaxValue;
		GetExtents( ref widthMaxValue, ref widthMinValue, ref heightMaxValue, ref heightMinValue );
		// Bounds are in world space; with no chain renderers, beads or decoration, the sentinels
		// remain and the result is not a real size.
		return new Vector2( widthMaxValue - widthMinValue, heightMaxValue - heightMinValue );
	}
	
	public Vector2 NecklaceCenter()
	{
		float widthMaxValue = float.MinValue, widthMinValue = float.MaxValue, heightMaxValue = float.MinValue, heightMinValue = float.MaxValue;
		GetExtents( ref widthMaxValue, ref widthMinValue, ref heightMaxValue, ref heightMinValue );
		return new Vector2( widthMinValue + ( widthMaxValue - widthMinValue ) / 2f, heightMinValue + ( heightMaxValue - heightMinValue ) / 2f );
	}
	
	public void EnableAllBeads()
	{
		foreach( Bead bead in m_Beads )
		{
			bead.IsEnabled = true;
		}
	}
	
	public void DisableAllBeads()
	{
		foreach( Bead bead in m_Beads )
		{
			bead.IsEnabled = false;
		}
	}
	
	private void SetBeadOnNecklaceWithoutAnimation( Bead bead )
	{
		float beadRatio = GetBeadRatio( bead );
		SetBeadOnNecklace( bead, beadRatio );
		// Goal and current are made equal so Update leaves the bead alone.
		bead.GoalRatioOnNecklace = beadRatio;
		bead.CurrentRatioOnNecklace = beadRatio;
		bead.IsEnabled = true;
	}

	private void SetBeadOnNecklace( Bead bead, float ratio )
	{
        // A bead being dragged keeps following the pointer; only its ratios change.
        if (bead.State != Bead.eBeadState.DRAGGING)
        {      
		    Vector3 beadPosition = GetChainPosition( ratio );
		    beadPosition.z = m_Chain.transform.position.z + BEAD_Z_DEPTH;
		    bead.transform.position = beadPosition;
		    
		    // The tangent is sampled 0.01 either side of the ratio, and up is set to its normal so
		    // the bead lies across the chain.
		    Vector3 chainDirection = ( GetChainPosition( ratio + .01f ) - GetChainPosition( ratio - .01f ) ).normalized;
		    bead.transform.up = new Vector3( -chainDirection.y, chainDirection.x, 0 );
        }
	}

	private void SetBeadGoalRatio( Bead bead )
	{
		bead.Speed = BEAD_MOVING_SPEED;
		bead.GoalRatioOnNecklace = GetBeadRatio( bead );
		
	}
	
	/// <summary>
	/// Returns a bead's (0 - 1) ratio on the chain depending on its position inside the chain and its dimensions
	/// </summary>
	private float GetBeadRatio( Bead bead )
	{
		float beadPosition = GetBeadPosition( bead );
		
		// With a spacer on a middle chain, positions are measured outward from the spacer's
		// center, so each side grows away from 0.5 on its own.
		if( null != m_CenteredSpacerBead && m_Chain.m_Alignment == Chain.eAlignment.MIDDLE )
		{
			List<Bead> beadsOnNecklace = m_Beads.ToList();
			
			if( bead == m_CenteredSpacerBead )
			{
				return .5f;
			}
			else
			{
				if( beadsOnNecklace.IndexOf( m_CenteredSpacerBead ) > beadsOnNecklace.IndexOf( bead ) )
				{
					return .5f - ( beadPosition / GetChainLength() );
				}
				else
				{
					return .5f + ( beadPosition / GetChainLength() );
				}
			}
		}
		else
		{
			switch( m_Chain.m_Alignment )
			{
			default:
				// Centers the whole run on 0.5, spacer and placeholder widths included. Example:
				// three beads of width 2 on a chain of length 20 get 0.4, 0.5 and 0.6.
				return .5f + ( ( beadPosition - GetNecklaceLength( 0, m_Beads.Count ) / 2f ) )/ GetChainLength();
	
			case Chain.eAlignment.LEFT_OR_TOP:
				return m_Chain.m_MinRatio + beadPosition / GetChainLength();
				
			case Chain.eAlignment.RIGHT_OR_BOTTOM:
				// Packs the run against m_MaxRatio, so the last bead's center ends half its width
				// short of it.
				return m_Chain.m_MaxRatio - ( GetNecklaceLength( 0, m_Beads.Count ) - beadPosition ) / GetChainLength();
			}
		}
	}
	
	private float GetNecklaceLength( int startIndex, int endIndexExclusive )
	{
		List<Bead> beadsOnNecklace = m_Beads.ToList();
		float result = 0;
		
		for(int i = startIndex; i < endIndexExclusive; i++)
		{
			result += beadsOnNecklace[i].Width();
		}
		return result;
	}
	
	/// <summary>
	/// Finds the Bead in the middle of the necklace
	/// </summary>
	/// <returns>The middle bead.</returns>
	private Bead GetMiddleBead()
	{
		// Returns the first bead whose center reaches half the total width. Example: widths 4, 1,
		// 1 give a half length of 3; centers fall at 2 and 4.5, so the second bead. Null when the
		// list is empty.
		float halfOfLength = GetNecklaceLength( 0, m_Beads.Count ) / 2f;
		float length = 0;
		Bead middleBead = null;
		for( int i = 0; i < m_Beads.Count; i++ )
		{
			length += ( m_Beads.ElementAt( i ).Width() / 2f );
			if( length >= halfOfLength )
			{
				middleBead = m_Beads.ElementAt( i );
				break;
			}
			length += ( m_Beads.ElementAt( i ).Width() / 2f );
		}
		return middleBead;
	}
	
	/// <summary>
	/// Retrieves the 2d vector at the ratio position on the necklace.
	/// </summary>
	/// <returns>The chain position.</returns>
	/// <param name="ratio">A float value indicating the desired ratio on the chain's bezier (from 0 to 1).</param>
	private Vector2 GetChainPosition( float ratio )
	{
		return m_Chain.m_Bezier.PositionOnBezier( ratio );
	}
	
	private float GetChainLength()
	{
		return m_Chain.m_Bezier.Length;
	}
	
	/// <summary>
	/// Retrieves the position in world units of the center of the bead from the beginning of the necklace.
	/// It will also include the length of the bead until its center.
	/// </summary>
	/// <param name="bead">The bead we want the position of.</param>
	private float GetBeadPosition( Bead bead )
	{
		float positionOnNecklace = 0f;
		if( null != m_CenteredSpacerBead && m_Chain.m_Alignment == Chain.eAlignment.MIDDLE )
		{
			// Starts at the spacer's half width and walks outward from it toward the bead,
			// counting the bead itself by half. Example: order B(2), A(4), spacer(2) puts B at 1 +
			// 4 + 1 = 6 from the spacer's center.
			positionOnNecklace += m_CenteredSpacerBead.Width() / 2f;
			
			int centeredSpacerIndex = m_Beads.ToList().IndexOf( m_CenteredSpacerBead );
			int beadIndex = m_Beads.ToList().IndexOf( bead );
			
			if (centeredSpacerIndex > beadIndex)
			{
				for (int i = centeredSpacerIndex - 1; i >= 0; i--)
				{
					AddToLength( m_Beads.ToList()[i], bead, ref positionOnNecklace );
					if( m_Beads.ToList()[i] == bead )
					{
						break;
					}
				}
			}
			else
			{
				for (int i = centeredSpacerIndex + 1; i < m_Beads.Count; i++)
				{
					AddToLength( m_Beads.ToList()[i], bead, ref positionOnNecklace );
					if( m_Beads.ToList()[i] == bead )
					{
						break;
					}
				}
			}
		}
		else
		{
			// Sum of all widths before the bead plus half its own; a bead not in the list gets the
			// full length.
			foreach (Bead beadOnNecklace in m_Beads)
			{
				AddToLength( beadOnNecklace, bead, ref positionOnNecklace );
				
				if( beadOnNecklace == bead )
				{
					break;
				}
			}
		}
		
		return positionOnNecklace;
	}
	
	private void AddToLength( Bead beadOnNecklace, Bead bead, ref float currentLength )
	{
		if( beadOnNecklace == bead )
		{
			currentLength += beadOnNecklace.Width() / 2f;
		}
		else
		{
			currentLength += beadOnNecklace.Width();
		}
	}
	
	/// <summary>
	/// Takes the necklace bead at the number index and inserts an "empty bead"
	/// that pushes other beads exceeding the length of the necklace
	/// </summary>
	private void InsertEmptyBead( int index, Bead beadInserted, bool touchedLeft )
	{
		if( m_EmptySpaceBead == null )
		{
			UnityEngine.Object emptyBeadPrefab = Resources.Load( EMPTY_BEAD_PREFAB_PATH );
			if( emptyBeadPrefab != null )
			{	
				m_EmptySpaceBead = ( Instantiate( emptyBeadPrefab ) as GameObject).GetComponent<Bead>();
				m_EmptySpaceBead.transform.parent = this.transform;
			}
		}

		// set size of the beadinserted to this new empty bead
		Vector3 size = ( m_EmptySpaceBead.collider as BoxCollider ).size;
		// The placeholder takes the incoming bead's size so the gap it opens is as wide as that
		// bead.
		size.x = beadInserted.Width();
		size.y = beadInserted.Height();
		( m_EmptySpaceBead.collider as BoxCollider ).size = size;
		
		// The old placeholder node is looked up before and removed only after the insertion below,
		// so index still counts the list as ShiftBeads measured it.
		LinkedListNode<Bead> emptyBeadOnNecklaceNode = m_Beads.Find( m_EmptySpaceBead );
		if( touchedLeft )
		{
			m_Beads.AddBefore( m_Beads.Find( m_Beads.ElementAt( index ) ), m_EmptySpaceBead );
		}
		else
		{
			m_Beads.AddAfter( m_Beads.Find( m_Beads.ElementAt( index ) ), m_EmptySpaceBead );
		}
		
		if( emptyBeadOnNecklaceNode != null )
		{
			m_Beads.Remove( emptyBeadOnNecklaceNode );
		}
		
		SetBeadOnNecklaceWithoutAnimation( m_EmptySpaceBead );
	}
	
	// Instantiates a chain and sets its local position to 0, 0, 0 
	private void InstantiateChain( string id )
	{
		if( string.IsNullOrEmpty( id ) )
		{
			return;
		}
		
		UnityEngine.Object prefab = Resources.Load( m_ChainPath + id );
		if( prefab != null )
		{	
			m_Chain = ( Instantiate( prefab ) as GameObject).GetComponent<Chain>();
			m_Chain.transform.parent = this.transform;
			m_Chain.transform.localPosition = Vector3.zero;
		}
		else
		{
			Debug.LogWarning("Could not find the chain " + id + " in resources");
		}
	}
	
	// sets the goal ratio for all beads on their new positions
	private void SetBeadsGoalRatio() 
	{
		foreach( Bead bead in m_Beads )
		{
			SetBeadGoalRatio( bead );
		}
	}
	
	private void DestroyEmptyBead()
	{
		if( m_EmptySpaceBead != null )
		{
			if( m_Beads.Contains( m_EmptySpaceBead ) )
			{
				m_Beads.Remove( m_EmptySpaceBead );
			}
			Destroy( m_EmptySpaceBead.gameObject );
			m_EmptySpaceBead = null;
		}
	}
	
	private void GetExtents( ref float widthMaxValue, ref float widthMinValue, ref float heightMaxValue, ref float heightMinValue )
	{
		Renderer[] chainRenderers = m_Chain.m_ChainSprite.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in chainRenderers)
		{
			if( r.bounds.max.x > widthMaxValue )
			{
				widthMaxValue = r.bounds.max.x;
			}
			                            
			if( r.bounds.min.x < widthMinValue )
			{
				widthMinValue = r.bounds.min.x;
			}
			
			if( r.bounds.max.y > heightMaxValue )
			{
				heightMaxValue = r.bounds.max.y;
			}
			
			if( r.bounds.min.y < heightMinValue )
			{
				heightMinValue = r.bounds.min.y;
			}	
		}
		
		foreach (Bead bead in m_Beads)
		{
			if( bead.m_BeadNecklaceCollider.bounds.max.x > widthMaxValue )
			{
				widthMaxValue = bead.m_BeadNecklaceCollider.bounds.max.x;
			}
			                            
			if( bead.m_BeadNecklaceCollider.bounds.min.x < widthMinValue )
			{
				widthMinValue = bead.m_BeadNecklaceCollider.bounds.min.x;
			}
			
			if( bead.m_BeadNecklaceCollider.bounds.max.y > heightMaxValue )
			{
				heightMaxValue = bead.m_BeadNecklaceCollider.bounds.max.y;
			}
			
			if( bead.m_BeadNecklaceCollider.bounds.min.y < heightMinValue )
			{
				heightMinValue = bead.m_BeadNecklaceCollider.bounds.min.y;
			}	
		}
		
		if( m_Chain.m_DecorationAnchorPoint != null )
		{
			Renderer[] bonusRenderers = m_Chain.m_DecorationAnchorPoint.GetComponentsInChildren<Renderer>();
			
			foreach (Renderer rend in bonusRenderers)
			{
				if( rend.bounds.max.x > widthMaxValue )
				{
					widthMaxValue = rend.bounds.max.x;
				}
				
				if( rend.bounds.min.x < widthMinValue )
				{
					widthMinValue = rend.bounds.min.x;
				}
				
				if( rend.bounds.max.y > heightMaxValue )
				{
					heightMaxValue = rend.bounds.max.y;
				}
				
				if( rend.bounds.min.y < heightMinValue )
				{
					heightMinValue = rend.bounds.min.y;
				}		
			}
		}
	}
	
	private float GetClosestRatio( Bead bead )
	{
		float closestRatio = m_Chain.m_Bezier.ClosestRatioOnBezier( bead.transform.position );
		
		if( closestRatio < m_Chain.m_MinRatio )
		{
			closestRatio = m_Chain.m_MinRatio;
		}
		else if( closestRatio > m_Chain.m_MaxRatio )
		{
			closestRatio = m_Chain.m_MaxRatio;
		}
		
		return closestRatio;
	}
	
	/// <summary>
	/// Can the next bead be added on the right of the necklace
	/// </summary>
	/// <returns><c>true</c>, if add on the right is possible, <c>false</c> otherwise.</returns>
	private bool CanAddOnTheRight()
	{
		// if there's at least one bead on the necklace verify its position
		if( m_Beads.Count > 0 )
		{
			// Reserves room for the widest bead that could be added, not for the bead actually
			// being added.
			return !IsBeadExceedingRight( m_Beads.Last.Value, m_BiggestBeadWidth );
		}
		// otherwise we can add to the right 
		return true;
	}
	
	/// <summary>
	/// Can the next bead be added on the left of the necklace
	/// </summary>
	/// <returns><c>true</c>, if add on the left is possible, <c>false</c> otherwise.</returns>
	private bool CanAddOnTheLeft()
	{
		// if there's at least one bead on the necklace verify its position
		if( m_Beads.Count > 0 )
		{
			return !IsBeadExceedingLeft( m_Beads.First.Value, m_BiggestBeadWidth );
		}
		// otherwise we can add to the left
		return true;
	}

	private void AutoDeleteExcessBeads( Bead lastBeadAdded )
	{ 	
		List<Bead> beadsOnNecklace = m_Beads.ToList();
		// Iterates a copy because RemoveBead changes m_Beads; goal ratios are recomputed after
		// each removal, so later beads are checked against the shortened necklace.
		foreach (Bead bead in beadsOnNecklace)
		{
			if( IsBeadExceedingLeft( bead ) || IsBeadExceedingRight( bead ) )
			{
				RemoveBead( bead );
				SetBeadsGoalRatio();
				Destroy( bead.gameObject );	
				NotifyObservers( eBeadEvents.DELETED );
			}
		}
	}
	
	private bool IsBeadExceedingLeft( Bead bead, float newBeadToAddWidth = 0 )
	{
		// Judged by the goal ratio, not the current one, so a sliding bead counts where it will
		// rest; the 0.00001 margin absorbs float error. Example: chain length 1000, min ratio 0.1,
		// goal 0.2, width 40 and a 100 reserve give 0.2 - 120/1000 = 0.08, below 0.1, so it
		// exceeds.
		return ( m_Chain.m_MinRatio - ( bead.GoalRatioOnNecklace - ( ( bead.Width() / 2f + newBeadToAddWidth ) / GetChainLength() ) ) ) > .00001f;
	}
	
	private bool IsBeadExceedingRight( Bead bead, float newBeadToAddWidth = 0 )
	{
		return ( bead.GoalRatioOnNecklace + ( ( bead.Width() / 2f + newBeadToAddWidth ) / GetChainLength() ) - m_Chain.m_MaxRatio ) > .00001f;
	}
	
	private void CheckForNewShift()
	{
		// IndexOf gives -1 when there is no placeholder, so removing it also counts as a shift.
		int emptyBeadIndex = m_Beads.ToList().IndexOf( m_EmptySpaceBead);
		
		if( emptyBeadIndex != m_LastEmptyBeadIndex)
		{
			NotifyObservers( eBeadEvents.SHIFTED );
			m_LastEmptyBeadIndex = emptyBeadIndex;
		}
	}

}
