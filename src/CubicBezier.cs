/*
 * Samples a cubic Bezier, defined by four transforms, into a list of points and measures its arc
 * length. Other code then maps between length ratios, nearby points and positions along the curve.
 * DrawBezier fills the samples and stores the length, and every query reads those samples, so
 * BuildBezier (called in Awake) has to run first. Update re-samples whenever the segment count
 * changes, and on every frame in edit mode, so moved control points show up while editing.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Math;

[ExecuteInEditMode]
[RequireComponent(typeof(LineRenderer))]
public class CubicBezier : MonoBehaviour
{
	public Transform m_StartPoint;
	public Transform m_EndPoint;
	public Transform m_StartControlPoint;
	public Transform m_EndControlPoint;
	/// <summary>
	/// Number of straight segments; a full build stores one more point than this.
	/// </summary>
	public int m_SegmentsCount = 100;

	public bool m_ShowPreview = true;

	private LineRenderer m_LineRenderer;
	private List<Vector2> m_Points = new List<Vector2>();
	private int m_LastSegmentsCount = -1;
	private float m_BezierLength;

	public float Length
	{
		get { return m_BezierLength; }
	}

	// Unity methods
	void Awake()
	{
		BuildBezier();
	}

	void Update()
	{
		// In edit mode the curve is rebuilt on every Update so the preview follows control points
		// moved in the editor.
		if (m_LastSegmentsCount != m_SegmentsCount || !Application.isPlaying)
		{
			DrawBezier();
		}
	}
	
	void OnDestroy()
	{
		m_StartPoint = null;
		m_EndPoint = null;
		m_StartControlPoint = null;
		m_EndControlPoint = null;
	}

	// General methods
	public Vector3 PositionOnBezier(float ratio)
	{
		float distAlongBezier = 0f;

		// Walks the segments and adds up their lengths until the total reaches ratio times the
		// full length. Example: ten segments of 10 each, so a length of 100; ratio 0.15 gives a
		// target of 15, and at k=1 the total is 20, so the lerp factor is (20-15)/10 = 0.5, the
		// midpoint of points 1 and 2.
		for (int k = 0; k < m_SegmentsCount; k++)
        {
			float distBetweenPoints = Mathf.Abs(Vector2.Distance(m_Points[k + 1], m_Points[k]));
            distAlongBezier += distBetweenPoints;

			if(distAlongBezier >= m_BezierLength * ratio)
			{
				return Vector2.Lerp(m_Points[k + 1], m_Points[k], (distAlongBezier - (m_BezierLength * ratio)) / distBetweenPoints);
			}
        }

		// Reached only when the target lies past the summed length, for example a ratio above 1.
		return Vector3.zero;
	}

	/// <summary>
	/// Returns the index of the nearest sample divided by the last index; with 100 segments (101
	/// points), the nearest point at index 25 gives 0.25.
	/// </summary>
	public float ClosestRatioOnBezier(Vector2 point)
	{
		float minDist = float.MaxValue;
		Vector2 chosenPoint = m_Points[0];

		foreach (Vector2 p in m_Points)
		{
			if (Vector2.Distance(point, p) < minDist)
			{
				minDist = Vector2.Distance(point, p);
				chosenPoint = p;
			}
		}

		return (float)m_Points.IndexOf(chosenPoint) / (float)(m_Points.Count - 1);
	}
	
	public Vector2 ClosestPointOnBezier(Vector2 point)
	{
		float minDist = float.MaxValue;
		int indexA = 0;
		int indexB = 0;

		// First pass finds the nearest sample, A.
		for (int i = 0; i < m_Points.Count; ++i)
		{
			if(Vector2.Distance(point, m_Points[i]) < minDist)
			{
				minDist = Vector2.Distance(point, m_Points[i]);
				indexA = i;
			}
		}
		
		minDist = float.MaxValue;
		
		for (int i = 0; i < m_Points.Count; ++i)
		{
			// Second pass finds the nearest sample whose position differs from A, so that A and B
			// form a segment of nonzero length.
			if(Vector2.Distance(point, m_Points[i]) < minDist && m_Points[i] != m_Points[indexA])
			{
				minDist = Vector2.Distance(point, m_Points[i]);
				indexB = i;
			}
		}
		
		Vector2 pointA = m_Points[indexA];
		Vector2 pointB = m_Points[indexB];
		
		// Projects the point onto the line through A and B. The ratio is not clamped, so the
		// result can lie on that line beyond A or B.
		float lRatio = ( (point.x-pointA.x) * (pointB.x-pointA.x) + (point.y-pointA.y) * (pointB.y-pointA.y) ) / (pointB - pointA).sqrMagnitude;
		return Vector2.Lerp(pointA, pointB, lRatio);
	}

	public void BuildBezier()
	{
		m_LineRenderer = GetComponent<LineRenderer>();
		m_LineRenderer.useWorldSpace = true;
		DrawBezier();
	}

	private void DrawBezier()
	{
		if (m_StartPoint != null && m_StartControlPoint != null && m_EndPoint != null && m_EndControlPoint != null)
		{
			// The line renderer gets m_SegmentsCount vertices, while m_Points gets m_SegmentsCount
			// + 1 entries, so the last index written to the line is m_SegmentsCount - 1.
			m_LineRenderer.SetVertexCount(m_SegmentsCount);
			m_LastSegmentsCount = m_SegmentsCount;
			m_Points.Clear();

			Vector3 position;

			for (int i = 0; i < m_SegmentsCount; i++)
			{
				// t stops one step short of 1; the exact end point is added after the loop.
				float t = (float)i / (float)m_SegmentsCount;
				position = Bezier.Cubic(t, m_StartPoint.position, m_StartControlPoint.position, m_EndControlPoint.position, m_EndPoint.position);

				if (m_ShowPreview)
				{
					m_LineRenderer.SetPosition(i, position);
				}

				m_Points.Add(position);
			}

			position = Bezier.Cubic (1, m_StartPoint.position, m_StartControlPoint.position, m_EndControlPoint.position, m_EndPoint.position);

			if (m_ShowPreview)
			{
				// Overwrites the last line vertex with the curve's end point.
				m_LineRenderer.SetPosition(m_SegmentsCount - 1, position);
			}

			m_Points.Add(position);
		}

		// With preview off the line renderer draws nothing, but the sample points are still kept
		// for the queries.
		if (!m_ShowPreview)
		{
			m_LineRenderer.SetVertexCount(0);
		}

		m_BezierLength = BezierLength();
	}

	private float BezierLength()
	{
		float length = 0f;

		if (m_Points.Count > 0)
		{
			// Adds up m_SegmentsCount chord lengths, which needs the m_SegmentsCount + 1 points
			// that a full build stores.
			for (int i = 0; i <= m_SegmentsCount - 1; i++)
			{
				length += Mathf.Abs(Vector2.Distance(m_Points[i + 1], m_Points[i]));
			}
		}

		return length;
	}
}
