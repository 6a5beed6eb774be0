using UnityEngine;

// The bead shown in the challenge popup (ChallengeIcon).
public class PreviewBead : MonoBehaviour
{
}
