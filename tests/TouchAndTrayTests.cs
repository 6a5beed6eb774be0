// The framework's touch, buttons, scrolls and trays, driven through the pointer on objects built for each test
// (one world unit a screen pixel, the origin at the centre of the screen).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Keeps what its subjects notify (a bead's "State")
public class NotifyRecorder : MonoBehaviour, IObserver
{
	public List<object> m_Args = new List<object>();

	public void OnNotify(ISubject subject, object args)
	{
		m_Args.Add(args is IDictionary ? ((IDictionary)args)["State"] : args);
	}
}

public class TouchAndTrayTests : GameTest
{
	// One touch: pressed at the first world point, moved through the others, released at the last, a frame each
	private static void Touch(params Vector3[] points)
	{
		for (int i = 0; i < points.Length; ++i)
		{
			Input.SetPointer(points[i] + new Vector3(384f, 512f, 0f), i < points.Length - 1);
			GameHost.Step();
		}
	}

	private static GameObject Box(string name, float z = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(0f, 0f, z);
		go.AddComponent<BoxCollider>().size = new Vector3(60f, 60f, 1f);
		return go;
	}

	private static NotifyRecorder Observe(Subject subject)
	{
		NotifyRecorder recorder = new GameObject("Recorder").AddComponent<NotifyRecorder>();
		subject.RegisterObserver(recorder);
		return recorder;
	}

	// A tray whose horizontal scroll shows these objects 100 apart, the first at the centre; its items drag out of it
	private static TrayController Tray(params GameObject[] shown)
	{
		GameObject tray = new GameObject("Tray");
		GameObject scroll = new GameObject("Scroll");
		scroll.transform.parent = tray.transform;
		scroll.AddComponent<BoxCollider>().size = new Vector3(768f, 200f, 1f);
		scroll.AddComponent<ScrollItemController>();
		new GameObject("Containers").AddComponent<DraggableItemContainerManager>().transform.parent = scroll.transform;
		TrayController controller = tray.AddComponent<TrayController>();
		GameObject data = new GameObject("Data");
		for (int i = 0; i < shown.Length; ++i)
		{
			ScrollDataItem item = new GameObject("B" + i).AddComponent<ScrollDataItem>();
			item.transform.parent = data.transform;
			item.m_ItemId = "B" + i;
			item.m_ToBeDisplayed = shown[i];
			shown[i].transform.parent = item.transform;
		}
		controller.SetScrollData(data.AddComponent<CustomScrollData>());
		return controller;
	}

	private static GameObject[] Boxes(int count)
	{
		return Enumerable.Range(0, count).Select(i => Box("Item" + i)).ToArray();
	}

	private static Bead NewBead(float z)
	{
		return Box("Bead", z).AddComponent<Bead>();
	}

	// The bead lies behind its item's container: only its priority has it asked first
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BeadOnTrayItem_DisabledLetsTheTouchThroughToItsItem_EnabledTakesIt(bool enabled)
	{
		Bead bead = NewBead(5f);
		TrayController tray = Tray(bead.gameObject);
		bead.IsEnabled = enabled;
		NotifyRecorder states = Observe(bead);
		List<string> taps = new List<string>();
		tray.m_ItemTouchTap += c => taps.Add(c.m_ItemId);
		GameHost.Step();

		Touch(Vector3.zero, Vector3.zero);
		Assert.Equal(enabled ? new string[0] : new[] { "B0" }, taps);
		Assert.Equal(new object[] { Bead.eBeadState.IDLE }, states.m_Args);
	}

	[Fact]
	public void DragAcrossTray_ClonesItemIntoScroll_DraggedThenDropped_BeadEnabledMidDragFollows()
	{
		Bead bead = NewBead(-1f);
		TrayController tray = Tray(bead.gameObject, Box("Item1"));
		NotifyRecorder states = Observe(bead);
		List<string> events = new List<string>();
		// As BeadsView: the dragged item's bead is enabled and leaves the tray
		tray.m_ItemTouchDragged += c => { events.Add("dragged " + c.m_ItemId); bead.IsEnabled = true; bead.transform.parent = null; };
		tray.m_ItemTouchDropped += c => events.Add("dropped " + c.m_ItemId);
		tray.m_ItemTouchTap += c => events.Add("tap");
		GameHost.Step();
		GameObject original = tray.ScrollItemController.ScrollItemContainers[0];

		Touch(Enumerable.Range(0, 11).Select(i => new Vector3(0f, i * 20f, 0f)).Concat(new[] { new Vector3(0f, 200f, 0f) }).ToArray());
		Assert.Equal("dragged B0", events.First());
		Assert.Equal("dropped B0", events.Last());
		Assert.Single(events, "dropped B0");
		Assert.DoesNotContain("tap", events);

		GameObject copy = tray.ScrollItemController.ScrollItemContainers[0];
		Assert.NotSame(original, copy);
		Assert.Equal(Vector3.zero, copy.transform.localPosition);
		Bead copiedBead = copy.GetComponent<ItemContainer>().Item.GetComponent<Bead>();
		Assert.NotNull(copiedBead);
		Assert.NotSame(bead, copiedBead);
		Assert.InRange(original.transform.position.y, 170f, 200f);

		Assert.Equal(new Vector3(0f, 200f, -20f), bead.transform.position);
		Assert.Contains(Bead.eBeadState.DRAGGING, states.m_Args.Cast<Bead.eBeadState>());
		Assert.Equal(Bead.eBeadState.IDLE, states.m_Args.Last());
	}

	[Theory]
	[InlineData(true, 0f, new[] { ButtonComponent.ButtonState.Down, ButtonComponent.ButtonState.Up, ButtonComponent.ButtonState.Fire })]
	[InlineData(true, 300f, new[] { ButtonComponent.ButtonState.Down, ButtonComponent.ButtonState.Cancel })]
	[InlineData(false, 0f, new ButtonComponent.ButtonState[0])]
	public void UIButton_ReleaseOverFires_ElsewhereCancels_DisabledNothing(bool enabled, float releaseX, ButtonComponent.ButtonState[] notified)
	{
		UIButton button = Box("Button").AddComponent<UIButton>();
		button.m_IsEnabled = enabled;
		NotifyRecorder recorder = Observe(button);
		GameHost.Step();

		Touch(Vector3.zero, new Vector3(releaseX, 0f, 0f));
		Assert.Equal(notified, recorder.m_Args.Cast<ButtonComponent.ButtonState>());
		Assert.Equal(notified.Length == 3, recorder.m_Args.Any(args => button.IsFired(button, args)));
	}

	[Fact]
	public void Tray_FakeTapSnapsToItem_TapsReachCallback_CustomScrollDataHighlightsTheTapped()
	{
		GameObject[] items = Boxes(4);
		TrayController tray = Tray(items);
		CustomScrollData data = (CustomScrollData)tray.ScrollItemController.ScrollData;
		GameObject highlight = new GameObject("Highlight");
		highlight.SetActive(false);
		data.m_SelectedHighlight = highlight;
		data.m_SelectedTransform = new GameObject("Selected").transform;
		data.m_SelectedTransform.localPosition = new Vector3(0f, 10f, 0f);
		data.m_SelectedTransform.localScale = new Vector3(1.5f, 1.5f, 1f);
		data.m_PreviousTransform = new GameObject("Previous").transform;
		List<string> taps = new List<string>();
		tray.m_ItemTouchTap += c => taps.Add(c.m_ItemId);
		GameHost.Step();

		tray.FakeTapItem(2);
		Assert.Equal(2, tray.CurrentSelectedIndex);
		Assert.Equal(0f, tray.ScrollItemController.ScrollItemContainers[2].transform.position.x, 1);
		Assert.Equal(new[] { "B2" }, taps);
		Assert.True(highlight.activeSelf);
		Assert.Same(items[2].transform, highlight.transform.parent);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1f), items[2].transform.localScale);

		Touch(new Vector3(-200f, 0f, 0f), new Vector3(-200f, 0f, 0f));
		Assert.Equal(new[] { "B2", "B0" }, taps);
		Assert.Same(items[0].transform, highlight.transform.parent);
		Assert.Equal(Vector3.one, items[2].transform.localScale);
		Assert.Equal(Vector3.zero, items[2].transform.localPosition);
		Assert.Equal(new Vector3(0f, 10f, 0f), items[0].transform.localPosition);
	}

	[Fact]
	public void ScrollAtSpeed_MovesAtThatSpeed_SlowsDown_SnapsToAnItem()
	{
		ScrollItemController scroll = Tray(Boxes(10)).ScrollItemController;
		CustomScrollMomentumBehavior behaviour = new CustomScrollMomentumBehavior(scroll);
		scroll.ScrollBehaviour = behaviour;
		Transform first = scroll.ScrollItemContainers[0].transform;
		GameHost.Step();

		behaviour.ScrollAtSpeed(600f, -1f);
		List<float> x = new List<float>() { first.position.x };
		for (int i = 0; i < 60; ++i)
		{
			GameHost.Step();
			x.Add(first.position.x);
		}
		Assert.Equal(-20f, x[1], 1);
		Assert.True(x[1] - x[2] > x[10] - x[11] && x[10] - x[11] > 0f);
		Assert.Equal(-200f, x.Last(), 1);
		Assert.Equal(2, scroll.GetSelectedComponentIndex());
		Assert.Equal(0f, behaviour.CurrentVelocity);
	}

	[Fact]
	public void DrawerHint_MovesItsTrayUpFromHiddenAndBack_TheGivenNumberOfTimes()
	{
		TrayController tray = Tray(Boxes(1));
		tray.m_HiddenPosition = new Vector3(0f, -600f, 0f);
		DrawerHint hint = tray.gameObject.AddComponent<DrawerHint>();
		hint.m_PositionUp = new Vector3(0f, -500f, 0f);
		hint.m_MoveSpeed = 200f;
		hint.m_NbOfMovements = 2;
		GameHost.Step();

		hint.StartHint();
		Assert.Equal(-600f, tray.transform.localPosition.y);
		int ups = 0;
		bool wasUp = false;
		for (int i = 0; i < 120; ++i)
		{
			GameHost.Step();
			bool up = tray.transform.localPosition.y > -500.5f;
			ups += up && !wasUp ? 1 : 0;
			wasUp = up;
		}
		Assert.Equal(2, ups);
		Assert.Equal(-600f, tray.transform.localPosition.y, 1);
	}
}
