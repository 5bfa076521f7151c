using UnityEngine;
using Xunit;

// The bars, the countdown and the small movers.
public class EffectTests : Scene
{
	[Fact]
	public void A_power_up_refills_the_bar_which_drains_a_tenth_a_second()
	{
		var bar = Make<tk2dUIProgressBar>("bar");
		var move = bar.gameObject.AddComponent<ProgressMove>();
		move.progressBar = bar;
		move.progressStart = 0.3f;
		// One Step runs Start before the power-up message arrives.
		Engine.Step();
		bar.gameObject.SendMessage("StartProgressOnPowerUp");
		Engine.Run(2.05f);
		// The bar refills to 1 and drains at 0.1 a second for two seconds: 1 − 0.2 = 0.8.
		Assert.Equal(0.8f, bar.Value, 3);
		bar.gameObject.SendMessage("StartProgressOnPowerUp");
		Engine.Run(2);
		// A second power-up refills the bar again rather than stacking, so two more seconds end at
		// 0.8 once more.
		Assert.Equal(0.8f, bar.Value, 3);
		Engine.Run(10);
		// Ten more seconds of drain from 0.8 would give −0.2, so the bar stops at 0.
		Assert.Equal(0f, bar.Value, 3);
	}

	[Fact]
	public void The_countdown_drops_one_a_second()
	{
		var progress = Make<Progress>("countdown");
		progress.gameObject.SendMessage("UpdateValue");
		Engine.Run(3.05f);
		// Three seconds at one a second take 3 off, leaving 7; the extra 0.05 s covers a step that
		// lands just short.
		Assert.Equal(7, progress.startValue);
	}

	[Fact]
	public void Rotation_takes_a_random_colour_and_stops_when_told_or_after_its_turns()
	{
		var spin = Make<StartRotation>("spin");
		spin.randomizeColours = true;
		spin.sprite = spin.gameObject.AddComponent<tk2dSprite>();
		// Black is not among the allowed colours, so the test only passes if a colour was picked.
		spin.sprite.color = new Color(0, 0, 0);
		var limited = Make<StartRotation>("limited");
		limited.stopRotation = true;
		limited.rotations = 0.01f;
		Engine.Run(1);
		Assert.Contains(spin.sprite.color, new[] { Color.magenta, Color.green, Color.red, Color.white, Color.yellow });
		spin.gameObject.SendMessage("StopRotation");
		float spun = spin.transform.rotation.eulerAngles.z, turned = limited.transform.rotation.eulerAngles.z;
		Engine.Run(1);
		Assert.NotEqual(0f, spun);
		Assert.Equal(spun, spin.transform.rotation.eulerAngles.z);
		Assert.NotEqual(0f, turned);
		Assert.Equal(turned, limited.transform.rotation.eulerAngles.z);
	}

	[Fact]
	public void A_panel_slides_in_for_its_time()
	{
		var panel = Make<MoveInController>("panel");
		panel.gameObject.AddComponent<Rigidbody>();
		Engine.Run(2);
		Assert.InRange(panel.transform.position.x, 8.4f, 8.7f);
		Assert.Equal(0f, panel.GetComponent<Rigidbody>().velocity.x);
	}

	[Fact]
	public void A_popup_is_thrown_up_and_removed_after_two_seconds_unless_kept()
	{
		var popup = Make<ShowValue>("popup");
		popup.gameObject.AddComponent<Rigidbody>();
		var kept = Make<ShowValue>("kept");
		kept.gameObject.AddComponent<Rigidbody>();
		kept.destroyObject = false;
		Engine.Step();
		Assert.Equal(10f, popup.GetComponent<Rigidbody>().velocity.y);
		Engine.Run(2.1f);
		Assert.False((bool)popup.gameObject);
		Assert.True((bool)kept.gameObject);
	}

	[Fact]
	public void Zoom_grows_from_nothing_to_its_maximum()
	{
		var zoom = Make<ZoomController>("zoom");
		zoom.zoomMax = 2;
		Engine.Step();
		Assert.Equal(0f, zoom.transform.localScale.y);
		Engine.Run(3);
		Assert.InRange(zoom.transform.localScale.x, 2, 2.2f);
		Assert.Equal(zoom.transform.localScale.x, zoom.transform.localScale.y);
	}

	[Fact]
	public void Grow_raises_only_the_height_a_hundredth_a_tenth_of_a_second_after_its_wait_up_to_its_maximum()
	{
		var grow = Make<GrowJS>("grow");
		grow.waitTime = 10;
		grow.zoomMax = 1;
		Engine.Run(0.9f);
		Assert.Equal(0f, grow.transform.localScale.y);
		Engine.Run(3);
		Assert.InRange(grow.transform.localScale.y, 0.15f, 0.35f);
		Engine.Run(15);
		Assert.InRange(grow.transform.localScale.y, 0.99f, 1.02f);
		// The width stays at 1 while the height reaches zoomMax.
		Assert.Equal(1f, grow.transform.localScale.x);
	}

	[Fact]
	public void RotateY_turns_one_degree_a_second()
	{
		var turn = Make<RotateY>("turn");
		Engine.Run(2);
		Assert.Equal(2f, turn.transform.rotation.eulerAngles.y, 3);
	}
}
