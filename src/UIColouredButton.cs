using UnityEngine;
using System.Collections.Generic;

// A button that tints its sprites while pressed
public class UIColouredButton : UIButton
{
	//*************//
	// Variables
	//*************//
	#region Variables

	public List<LandanoSprite> m_SpritesToColour = new List<LandanoSprite>();
	public Color m_PressedColour = new Color(0.7f, 0.7f, 0.7f, 1f);

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public override bool OnButtonDown()
	{
		bool ret = base.OnButtonDown();
		if (ret)
		{
			Colour(m_PressedColour);
		}
		return ret;
	}

	public override void OnButtonUp()
	{
		base.OnButtonUp();
		Colour(Color.white);
	}

	public override void OnButtonCancel()
	{
		base.OnButtonCancel();
		Colour(Color.white);
	}

	private void Colour(Color colour)
	{
		foreach (LandanoSprite sprite in m_SpritesToColour)
		{
			if (sprite != null)
			{
				sprite.color = colour;
			}
		}
	}

	#endregion
}
