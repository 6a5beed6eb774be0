using UnityEngine;

// A custom bead's shape (Prefabs/GameScene/BeadMakerShapes/<shape>): its collider gives the bead's size,
// m_CenterAnchor holds the bead's icon.
public class BeadShape : MonoBehaviour
{
	public Transform m_CenterAnchor;
}
