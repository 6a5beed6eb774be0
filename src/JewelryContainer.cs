/*
 * Holds an editable list of Necklace references, with no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.DataPersistence;

public class JewelryContainer : MonoBehaviour
{
	public List<Necklace> m_Necklaces = new List<Necklace>();
}
