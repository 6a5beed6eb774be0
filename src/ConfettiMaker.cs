/*
 * Keeps a pool of confetti pieces and drops them from just above the top of its box collider until
 * each falls fully below the box's bottom edge. Start creates SpawnRate inactive pieces. Begin
 * turns spawning on and plays a jingle. While active, Update spawns SpawnRate pieces per second of
 * unpaused time, and it moves and spins every live piece. Once End has been called, the piece that
 * empties the live list triggers NotifyObservers(null). Pieces move between the dead and alive
 * lists, and are only created, never destroyed, until OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class ConfettiMaker : Subject
{
	public Confetti[] m_ConfettiPrefabs = null;
	public Color[] m_RandomColors = null;
	public bool m_IsActive = false;
	
	[SerializeField]
	private AudioClip m_PayoffJingle = null;
	private BoxCollider m_BoxCollider = null;
	
	private List<Confetti> m_DeadConfettis = new List<Confetti>();
	private List<Confetti> m_AliveConfettis = new List<Confetti>();
	/// <summary>
	/// Scale each piece had when it was created, so every respawn applies its random size to the
	/// original scale rather than compounding the previous one.
	/// </summary>
	private Dictionary<Confetti, Vector3> m_BaseScales = new Dictionary<Confetti, Vector3>();
	
	public List<Confetti> ConfettisAlive
	{
		get{ return m_AliveConfettis; }
	}
	
	public float MinPositionVelocity = 500;
	public float MaxPositionVelocity = 600;
	public float MinRotationVelocity = 90;
	public float MaxRotationVelocity = 180;
	public int SpawnRate = 10;
	public float m_MaxRandomSizeScalar = 1.0f;
	public float m_MinRandomSizeScalar = 1.0f;

	// Use this for initialization
	protected virtual void Start ()
	{
		// Update and SpawnConfetti read this bounds source, so Start must run first;
		// RequireComponent ensures a BoxCollider is present.
		m_BoxCollider = collider as BoxCollider;
		// Feed some confetties
		for(int i = SpawnRate, j = 0; j < i; j++)
		{
			FeedDeadConfetti();
		}
		m_LastSpawnTime = m_Time;
	}

    private float m_LastSpawnTime = 0;
    private float m_Time = 0;

	// Update is called once per frame
	protected virtual void Update ()
	{
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}
		
	    // Timer
        if (m_IsActive == true)
        {
            m_Time += Time.deltaTime;

            float timer = m_Time - m_LastSpawnTime;
            // Example: with SpawnRate 10 and 0.25 s elapsed, two pieces spawn and m_LastSpawnTime
            // advances by 0.2 s, so the leftover 0.05 s counts toward the next frame.
            int cntToSpawn = (int)(timer * SpawnRate);
            if (cntToSpawn > 0)
            {
                for (int i = 0; i < cntToSpawn; i++)
                    SpawnConfetti();
                
                m_LastSpawnTime += (float)cntToSpawn / SpawnRate;
            }
        }

		// Update
		for(int i = m_AliveConfettis.Count-1; i >= 0; i--)
		{
			m_AliveConfettis[i].transform.position += m_AliveConfettis[i].PositionVelocity*Time.deltaTime;
			if (m_AliveConfettis[i].m_UseRotation)
			{
				m_AliveConfettis[i].transform.localEulerAngles += new Vector3(0, 0, m_AliveConfettis[i].RotationVelocity * Time.deltaTime);
			}
			// check if outside the box's bounds
			if(m_AliveConfettis[i].renderer.bounds.max.y <= m_BoxCollider.bounds.min.y)
			{
				m_AliveConfettis[i].gameObject.SetActive(false);
				m_DeadConfettis.Add(m_AliveConfettis[i]);
				m_AliveConfettis.RemoveAt(i);
				
				// Fires only on a removal that leaves the live list empty while spawning is off.
				if (m_IsActive == false && m_AliveConfettis.Count <= 0)
				{
					NotifyObservers(null);
				}
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();
		// The null checks pass over pieces whose objects have already been destroyed.
		for(int i = 0; i < m_AliveConfettis.Count; i++)
		{
			if (m_AliveConfettis[i] != null)
			{
				Destroy(m_AliveConfettis[i].gameObject);
			}
		}
		m_AliveConfettis.Clear();
		
		for(int i = 0; i < m_DeadConfettis.Count; i++)
		{
			if (m_DeadConfettis[i] != null) 
			{
				Destroy(m_DeadConfettis[i].gameObject);
			}
		}
		m_DeadConfettis.Clear();
	}
	
	public void Begin()
	{
		m_IsActive = true;
        // Resetting both timers together means the first spawn comes 1/SpawnRate seconds after
        // Begin.
        m_Time = 0;
        m_LastSpawnTime = m_Time;
		AudioManager.Instance.PlayJingle(m_PayoffJingle);
	}
	
	public void End()
	{
		m_IsActive = false;
        m_Time = 0;
        m_LastSpawnTime = m_Time;
	}
	
	private void FeedDeadConfetti()
	{
		// Picks a random prefab, puts it on the GUI layer under this transform, and parks it
		// inactive in the dead pool.
		Confetti confetti = GameObject.Instantiate(m_ConfettiPrefabs[Random.Range(0, m_ConfettiPrefabs.Length)]) as Confetti;
		confetti.gameObject.layer = LayerMask.NameToLayer("GUI");
		confetti.transform.parent = transform;
		confetti.transform.localPosition = Vector3.zero;
		confetti.gameObject.SetActive(false);
		m_BaseScales[confetti] = confetti.transform.localScale;
		m_DeadConfettis.Add(confetti);
	}
	
	private void SpawnConfetti()
	{
		// An empty pool grows by one piece, so a spawn is never skipped.
		if (m_DeadConfettis.Count == 0)
		{
			// Oh no it happened
			FeedDeadConfetti();
		}
		
		// All fine
		if (m_DeadConfettis.Count > 0)
		{
			Confetti confetti = m_DeadConfettis[Random.Range(0, m_DeadConfettis.Count)];
			// the 2d velocity of the confetti
			confetti.PositionVelocity = new Vector3(0, -1, 0) * Random.Range(MinPositionVelocity, MaxPositionVelocity);
			// the 2d color of the confetti
			confetti.renderer.material.color = m_RandomColors[Random.Range(0, m_RandomColors.Length)];
			
			if (confetti.m_UseRotation)
			{
				confetti.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 270f) );
				confetti.RotationVelocity = Random.Range(MinRotationVelocity, MaxRotationVelocity);			
			}
			
			// setting the confetti's position and outside the top of the box's edges
			float positionX = Random.Range(m_BoxCollider.bounds.min.x, m_BoxCollider.bounds.max.x);
			// Puts the piece's centre half its renderer height above the box top, so its lower
			// edge starts at that top edge.
			float positionY = m_BoxCollider.bounds.max.y + confetti.renderer.bounds.extents.y;
            confetti.transform.position = new Vector3(positionX, positionY, transform.position.z);
			Vector3 scale = m_BaseScales[confetti];
            scale *= Random.Range(m_MinRandomSizeScalar, m_MaxRandomSizeScalar);
            // Only x and y are scaled. For example, a base of (1,1,1) with a scalar of 1.5 becomes
            // (1.5,1.5) and keeps the current z.
            confetti.transform.localScale = new Vector3(scale.x, scale.y, confetti.transform.localScale.z);
			confetti.gameObject.SetActive(true);
			m_DeadConfettis.Remove(confetti);
			m_AliveConfettis.Add(confetti);
		}
		
	}
}
