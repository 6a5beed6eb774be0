// The studio's framework (timing, voice-overs, saved data, data files, creations on disk, curves, text),
// driven through the game's own classes, frame by frame, without starting the whole game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
	public FrameworkTests()
	{
		Application.SetPersistentDataPath(m_DataPath);
		Renew(typeof(SaveManager), typeof(RewardItemManager), typeof(LocalizationManager), typeof(BeadCreationItemManager), typeof(JewelryCreationItemManager));
	}

	// A new instance of these singletons, as on the next start of the game.
	private static void Renew(params Type[] types)
	{
		foreach (Type type in types)
		{
			type.GetField("m_Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, null);
		}
	}

	// Runs frames (calling eachFrame after each) until done; the number of frames run.
	private static int Frames(Func<bool> done, Action eachFrame = null)
	{
		int frames = 0;
		for (; !done() && frames < 600; frames++)
		{
			Engine.Step();
			if (eachFrame != null)
			{
				eachFrame();
			}
		}
		return frames;
	}

	private static void Run(int frames, Action eachFrame = null)
	{
		int done = 0;
		Frames(() => done++ == frames, eachFrame);
	}

	private static Texture2D Tex(Color color, int width, int height)
	{
		Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
		texture.SetPixels(Enumerable.Repeat(color, width * height).ToArray());
		texture.Apply();
		return texture;
	}

	[Fact]
	public void VOQueue_QueuedVOWaitsForThePlayingOne_QueueEndCalledOnce_NonQueueableReplaces()
	{
		Resources.Register("Audio/VO/FwVO/One", new AudioClip("One", 1f));
		Resources.Register("Audio/VO/FwVO/Two", new AudioClip("Two", 0.5f));
		Resources.Register("Audio/VO/FwVO/Three", new AudioClip("Three", 0.5f));
		VOController vo = new GameObject("VOController").AddComponent<VOController>();
		Timer inactivity = new Timer(0.5f);
		int ended = 0, timedOut = 0;
		inactivity.m_OnDone += () => timedOut++;
		vo.m_OnQueuedVOsEnded = inactivity.Start; // as BeadsView does
		vo.m_OnQueuedVOsEnded += () => ended++;

		vo.PlayVO(new VOController.sVOInfo("FwVO/One", false, true, 180f, null));
		vo.PlayVO(new VOController.sVOInfo("FwVO/Two", _IsQueueable: true));
		Assert.True(Logged("[VO] FwVO/One"));
		Assert.InRange(Frames(() => Logged("[VO] FwVO/Two"), inactivity.Update), 29, 31);
		Assert.Equal(0, ended);
		Assert.InRange(Frames(() => ended > 0, inactivity.Update), 14, 16);
		Assert.Equal(0, timedOut);
		Assert.InRange(Frames(() => inactivity.IsDone, inactivity.Update), 14, 16);
		Run(30, inactivity.Update);
		Assert.Equal(1, ended);
		Assert.Equal(1, timedOut);

		vo.PlayVO(new VOController.sVOInfo("FwVO/One"));
		vo.PlayVO(new VOController.sVOInfo("FwVO/Two"));
		Engine.Step();
		vo.PlayVO(new VOController.sVOInfo("FwVO/Three", _IsQueueable: false));
		Assert.True(Logged("[VO] FwVO/Three"));
		Assert.InRange(Frames(() => ended > 1), 14, 16);
		Run(60);
		Assert.Equal(1, m_Log.Count(line => line.Contains("[VO] FwVO/Two")));
		Assert.Equal(2, ended);

		// An end callback's queueable VO waits behind the queued ones
		vo.PlayVO(new VOController.sVOInfo("FwVO/One", _OnVOEnded: () => vo.PlayVO(new VOController.sVOInfo("FwVO/Three"))));
		vo.PlayVO(new VOController.sVOInfo("FwVO/Two"));
		Run(90);
		Assert.Equal(2, m_Log.Count(line => line.Contains("[VO] FwVO/Two")));
		Assert.Equal(2, m_Log.Count(line => line.Contains("[VO] FwVO/Three")));
	}

	[Fact]
	public void InterpolationAnimation_EasesToTargets_CallsBackOnceAndGoes_StopHoldsWithoutCallback()
	{
		GameObject window = new GameObject("Window");
		GameObject completed = null;
		int calls = 0;
		InterpolationAnimation animation = InterpolationAnimation.InterpolateObject(window, new Vector3(30f, 60f, 0f), new Vector3(0f, 0f, 90f), new Vector3(2f, 2f, 2f),
			0.5f, InterpolationAnimation.EaseInOutType.Quad, o => { completed = o; calls++; });
		animation.StartAnimation();
		Engine.Step();
		Engine.Step();
		Engine.Step();
		Assert.Equal(2.4f, window.transform.localPosition.x, 2); // Quad: 2 * (0.1 / 0.5)^2 of the way
		Assert.Equal(1.08f, window.transform.localScale.y, 2);
		Assert.InRange(Frames(() => calls > 0), 11, 13);
		Assert.Same(window, completed);
		Assert.Equal(new Vector3(30f, 60f, 0f), window.transform.localPosition);
		Assert.Equal(90f, window.transform.localEulerAngles.z, 2);
		Assert.Equal(new Vector3(2f, 2f, 2f), window.transform.localScale);
		Engine.Step();
		Assert.Null(window.GetComponent<InterpolationAnimation>());

		InterpolationAnimation back = InterpolationAnimation.InterpolateObject(window, Vector3.zero, Vector3.zero, Vector3.one, 0.5f, InterpolationAnimation.EaseInOutType.Expo, o => calls++);
		back.StartAnimation();
		Engine.Step();
		Engine.Step();
		back.StopAnimation();
		Vector3 stoppedAt = window.transform.localPosition;
		Run(20);
		Assert.Equal(stoppedAt, window.transform.localPosition);
		Assert.Equal(1, calls);

		// From 340 (set as -20) to 20 degrees: the short way, through 0
		window.transform.localEulerAngles = new Vector3(0f, 0f, -20f);
		InterpolationAnimation.InterpolateObject(window, Vector3.zero, new Vector3(0f, 0f, 20f), Vector3.one, 0.5f, InterpolationAnimation.EaseInOutType.Quad).StartAnimation();
		Run(8);
		float z = window.transform.localEulerAngles.z;
		Assert.True(z < 20f || z > 340f, z.ToString());
	}

	[Fact]
	public void Confetti_ReusedPieces_KeepTheirOwnSizeTimesTheRandomScalar()
	{
		GameObject piece = new GameObject("Piece");
		piece.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
		piece.transform.localScale = new Vector3(16f, 10f, 1f);
		GameObject box = new GameObject("Box");
		box.AddComponent<BoxCollider>().size = new Vector3(768f, 1024f, 1f);
		ConfettiMaker maker = box.AddComponent<ConfettiMaker>();
		maker.m_ConfettiPrefabs = new Confetti[] { piece.AddComponent<Confetti>() };
		maker.m_RandomColors = new Color[] { Color.white };
		maker.m_MinRandomSizeScalar = maker.m_MaxRandomSizeScalar = 2f;
		maker.Begin();
		Run(150); // 5 s: the pieces fall through the box in about 2 s and are spawned again
		Assert.All(maker.ConfettisAlive, confetti => Assert.Equal(new Vector3(32f, 20f, 1f), confetti.transform.localScale));
	}

	[Theory]
	[InlineData(0.5f, InterpolationAnimation.EaseInOutType.Quad, 0f)]
	[InlineData(3f, InterpolationAnimation.EaseInOutType.Expo, 1f)]
	[InlineData(1.25f, InterpolationAnimation.EaseInOutType.Quad, 0.125f)]
	[InlineData(1.75f, InterpolationAnimation.EaseInOutType.Quad, 0.875f)]
	[InlineData(1.25f, InterpolationAnimation.EaseInOutType.Expo, 0.015625f)]
	[InlineData(1.75f, InterpolationAnimation.EaseInOutType.Expo, 0.984375f)]
	public void InterpolationRatio_EasedAndClamped(float now, InterpolationAnimation.EaseInOutType ease, float ratio)
	{
		Assert.Equal(ratio, InterpolationAnimation.GetInterpolationRatio(1f, 2f, now, ease), 4);
	}

	[Fact]
	public void SaveManager_ValuesLastToANewInstance_EncryptedKeyNotStoredPlain()
	{
		SaveManager.Instance.AddEncryptedKey("Coins");
		SaveManager.Instance.Save("Coins", 12345);
		SaveManager.Instance.Save("Name", "Evmevan");
		SaveManager.Instance.Save("Name", "Landano");
		Renew(typeof(SaveManager));
		SaveManager save = SaveManager.Instance;
		save.AddEncryptedKey("Coins");
		Assert.Equal(12345, save.Load("Coins", 0));
		Assert.Equal("Landano", save.Load("Name", "none"));
		Assert.Equal(7, save.Load("Missing", 7));
		Assert.Equal("none", save.Load("Missing", "none"));
		string file = string.Concat(Directory.GetFiles(m_DataPath).Select(File.ReadAllText));
		Assert.DoesNotContain("12345", file);
	}

	[Fact]
	public void RewardItems_DefinitionsRead_UnlockCountsAndNewTrayItemsLastToANewInstance()
	{
		RewardItemManager rewards = RewardItemManager.Instance;
		rewards.Initialize();
		foreach (string key in GameConstants.REWARD_KEYS.Values)
		{
			Assert.Equal(3, rewards.GetRewardsCount(key));
		}
		Assert.Equal("Reward_Necklace_1", rewards.UnlockNextReward("Necklace"));

		Renew(typeof(RewardItemManager), typeof(SaveManager));
		RewardItemManager again = RewardItemManager.Instance;
		again.Initialize();
		Assert.Equal(1, again.GetRewardsUnlockedCount("Necklace"));
		Assert.Equal(0, again.GetRewardsUnlockedCount("Headband"));
		Assert.True(again.IsItemRewardAndUnlocked("Reward_Necklace_1"));
		Assert.False(again.IsItemRewardAndUnlocked("Reward_Necklace_2"));
		Assert.Equal(new[] { "Reward_Necklace_1" }, again.NewTrayRewardedItems);
		Assert.Empty(again.NewMainMenuRewardedItems);
		Assert.Equal("Reward_Necklace_2", again.UnlockNextReward("Necklace"));
		Assert.Equal("Reward_Necklace_3", again.UnlockNextReward("Necklace"));
		Assert.Equal(string.Empty, again.UnlockNextReward("Necklace"));
		GC.KeepAlive(rewards);
	}

	[Fact]
	public void CreationItems_SavedReloadedRemovedAndRenumberedOnDisk()
	{
		Color[] colors = { new Color(1f, 0f, 0f, 1f), new Color(0f, 1f, 0f, 1f), new Color(0f, 0f, 1f, 1f) };
		for (int i = 0; i < 3; i++)
		{
			JewelryCreationItemManager.Instance.AddToGallery(Tex(colors[i], 4, 2), new Dictionary<string, object> {
				{ "TYPE_PARAM", (GameConstants.eActivityType)i },
				{ "FULL_RESOLUTION_PARAM_" + 0, Tex(colors[i], 8, 4) },
				{ "FULL_RESOLUTION_PARAM_" + 1, Tex(colors[i], 8, 4) } });
		}
		BeadCreationItemManager.Instance.AddToGallery(Tex(colors[0], 4, 4), new Dictionary<string, object> {
			{ CreationItemData.SHAPE_PARAM, "Heart" }, { CreationItemData.ICON_PARAM, "Star" } });

		Renew(typeof(JewelryCreationItemManager), typeof(BeadCreationItemManager));
		CreationItemData bead = BeadCreationItemManager.Instance.GetGalleryItem(0);
		Assert.Equal(new[] { "Heart", "Star" }, new[] { bead.Shape, bead.IconName });
		// Its image lost, its data file stays: a new bead without icon takes its index
		File.Delete(Path.Combine(m_DataPath, "Beads", "Thumbnail_0.png"));
		Renew(typeof(BeadCreationItemManager));
		BeadCreationItemManager.Instance.AddToGallery(Tex(colors[1], 4, 4), new Dictionary<string, object> { { CreationItemData.SHAPE_PARAM, "Heart" } });
		Renew(typeof(BeadCreationItemManager));
		Assert.Null(BeadCreationItemManager.Instance.GetGalleryItem(0).IconName);
		JewelryCreationItemManager jewels = JewelryCreationItemManager.Instance;
		Assert.Equal(3, jewels.CreationItems.Count);
		CreationItemData second = jewels.GetGalleryItem(1);
		Assert.Equal(GameConstants.eActivityType.HEADBAND, second.Type);
		Assert.Equal(2, second.FullResNumbers);
		Assert.Equal(4, second.Thumbnail.width);
		Assert.Equal(1f, second.Thumbnail.GetPixel(0, 0).g);
		Assert.Equal(2, second.FullResolution.Count);
		Assert.Equal(8, second.FullResolution[1].width);

		jewels.RemoveFromGallery(0);
		string path = Path.Combine(m_DataPath, "Jewelry");
		Assert.Equal(new[] { "Data_0.bin", "Data_1.bin", "FullResolution_0_0.png", "FullResolution_0_1.png", "FullResolution_1_0.png", "FullResolution_1_1.png", "Thumbnail_0.png", "Thumbnail_1.png" },
			Directory.GetFiles(path).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal));
		Renew(typeof(JewelryCreationItemManager));
		jewels = JewelryCreationItemManager.Instance;
		Assert.Equal(new[] { GameConstants.eActivityType.HEADBAND, GameConstants.eActivityType.EARRINGS }, jewels.CreationItems.Select(item => item.Type));
		Assert.Equal(1f, jewels.GetGalleryItem(0).Thumbnail.GetPixel(0, 0).g);
		Assert.Equal(1f, jewels.GetGalleryItem(1).FullResolution[0].GetPixel(7, 3).b);
		jewels.RemoveFromGallery(1);
		Assert.Equal(new[] { "Data_0.bin", "FullResolution_0_0.png", "FullResolution_0_1.png", "Thumbnail_0.png" },
			Directory.GetFiles(path).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal));
	}

	[Fact]
	public void CubicBezier_LengthPositionAndClosestPoint()
	{
		Vector3[] ends = { new Vector3(0f, 0f), new Vector3(0f, 100f), new Vector3(100f, 100f), new Vector3(100f, 0f) };
		Transform[] points = ends.Select(p => { GameObject g = new GameObject("Point"); g.transform.position = p; return g.transform; }).ToArray();
		CubicBezier bezier = new GameObject("Bezier").AddComponent<CubicBezier>();
		bezier.m_StartPoint = points[0];
		bezier.m_StartControlPoint = points[1];
		bezier.m_EndControlPoint = points[2];
		bezier.m_EndPoint = points[3];
		bezier.BuildBezier();

		float length = 0f; // the arch (0,0) (0,100) (100,100) (100,0), measured finely
		for (int i = 0; i < 10000; i++)
		{
			length += Vector2.Distance(Arch(i / 10000f, ends), Arch((i + 1) / 10000f, ends));
		}
		Assert.Equal(length, bezier.Length, 0);
		AssertNear(new Vector2(0f, 0f), bezier.PositionOnBezier(0f));
		AssertNear(new Vector2(50f, 75f), bezier.PositionOnBezier(0.5f));
		AssertNear(new Vector2(100f, 0f), bezier.PositionOnBezier(1f));
		AssertNear(new Vector2(50f, 75f), bezier.ClosestPointOnBezier(new Vector2(50f, 100f)));
		AssertNear(new Vector2(0f, 0f), bezier.ClosestPointOnBezier(new Vector2(-10f, -10f)));
		Assert.Equal(0.5f, bezier.ClosestRatioOnBezier(new Vector2(50f, 90f)), 1);
	}

	private static Vector2 Arch(float t, Vector3[] p)
	{
		float u = 1f - t;
		return u * u * u * p[0] + 3f * u * u * t * p[1] + 3f * u * t * t * p[2] + t * t * t * p[3];
	}

	private static void AssertNear(Vector2 expected, Vector2 actual)
	{
		Assert.True(Vector2.Distance(expected, actual) < 0.5f, expected + " expected, got " + actual);
	}

	[Fact]
	public void PulseObject_PulsesThenRestsAndRepeats_CloneKeepsPhase_StopsBackToItsScale()
	{
		GameObject thumb = new GameObject("Thumb");
		Vector3 scale = new Vector3(2f, 2f, 1f);
		thumb.transform.localScale = scale;
		PulseObject pulse = thumb.AddComponent<PulseObject>();
		pulse.m_DelayBetweenPulses = 1f;
		int pulses = 0;
		float widest = 0f;
		pulse.OnPulse += () => pulses++;
		pulse.StartPulse();
		Run(60, () => { widest = Mathf.Max(widest, thumb.transform.localScale.x); Assert.Equal(1f, thumb.transform.localScale.z); });
		Assert.Equal(2.4f, widest, 1); // 3 pulses to 1.2 times at speed 10: about 1.9 s, then 1 s of rest
		Assert.Equal(scale, thumb.transform.localScale);
		Assert.Equal(1, pulses);
		Assert.InRange(Frames(() => pulses == 2), 27, 30);

		PulseObject copy = new GameObject("Copy").AddComponent<PulseObject>();
		pulse.Clone(ref copy);
		Run(5);
		Assert.True(copy.transform.localScale.x > 2f);
		Assert.Equal(thumb.transform.localScale, copy.transform.localScale);

		pulse.StopPulse();
		Assert.InRange(Frames(() => !pulse.IsPulsing), 10, 15); // ends its pulse first
		Assert.Equal(scale, thumb.transform.localScale);
		copy.StopPulse(false);
		Assert.False(copy.IsPulsing);
		Assert.Equal(scale, copy.transform.localScale);
		Run(90);
		Assert.Equal(2, pulses);
	}

	[Theory]
	[InlineData("ALBUM_HEADER", "Photo Album")]
	[InlineData("NO_SUCH_KEY", "Default text")]
	public void LocalizedTextArea_ShowsTheKeysText_ElseItsDefaultText(string key, string shown)
	{
		LocalizedTextArea area = new GameObject("Label").AddComponent<LocalizedTextArea>();
		area.localizedKey = key;
		area.defaultText = "Default text";
		Engine.Step();
		Assert.Equal(shown, area.GetComponent<TextMesh>().text);
	}
}
