/*
 * Tests drive the network both through the main window's buttons and directly through
 * transceivers, segments and the simulation. Each test gets a new window, a GUISimulation bound to
 * it, two transceivers and two segments. build joins them the way the window does, and find and
 * click work the window's controls.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NetworkSimulation;
using NetworkSimulation.Interface;
using Xunit;

public class NetworkSimulationTests
{
	private frmMain form_ = new frmMain();
	private GUISimulation sim_;
	private Transceiver t1_ = new Transceiver("t1");
	private Transceiver t2_ = new Transceiver("t2");
	private FullDuplexLinkSegment seg1_;
	private FullDuplexLinkSegment seg2_;

	public NetworkSimulationTests()
	{
		sim_ = GUISimulation.createSimulation(form_);
		form_.setGUISimulation(sim_);
		seg1_ = new FullDuplexLinkSegment("seg1", sim_);
		seg2_ = new FullDuplexLinkSegment("seg2", sim_);
	}

	/// <summary>
	/// t1 - seg1 - t2, or t1 - seg1 - seg2 - t2, joined as the window joins them.
	/// </summary>
	private void build(bool twoSegments)
	{
		// Added in this order, the elements sit at list rows 0 to 3: t1, t2, seg1, seg2.
		foreach(object o in new object[] { t1_, t2_, seg1_, seg2_ })
			sim_.add(o);
		t1_.connect(seg1_);
		if(twoSegments)
		{
			seg1_.connectLinkSegment(seg2_);
			seg2_.connectLinkSegment(seg1_);
		}
		t2_.connect(twoSegments ? seg2_ : seg1_);
	}

	private static PacketPart part(string name)
	{
		return new PacketPart(Color.Blue, new Packet(name));
	}

	private static Control find(Control parent, Type type, string text)
	{
		// Depth-first, so a control inside the button panel is found too; the first match wins.
		foreach(Control c in parent.Controls)
		{
			if(type.IsInstanceOfType(c) && (text == null || c.Text == text))
				return c;
			Control inner = find(c, type, text);
			if(inner != null)
				return inner;
		}
		return null;
	}

	/// <summary>
	/// Selects the given rows of the window's list, clicks a button and returns the status.
	/// </summary>
	private static string click(Form f, string button, params int[] rows)
	{
		ListBox list = (ListBox)find(f, typeof(ListBox), null);
		list.ClearSelected();
		foreach(int i in rows)
			list.SetSelected(i, true);
		((Button)find(f, typeof(Button), button)).PerformClick();
		return find(f, typeof(Label), null).Text;
	}

	[Fact]
	public void StartOpensEmptyWindowAtTimeZeroAndClosesWithZero()
	{
		string shown = null;
		EventHandler idle = null;
		idle = delegate
		{
			// The handler removes itself first so it runs only on the first idle, once Main's
			// window is up.
			Application.Idle -= idle;
			Form f = Application.OpenForms[0];
			ListBox list = (ListBox)find(f, typeof(ListBox), null);
			shown = list.Items.Count + " " + find(f, typeof(Label), null).Text;
			click(f, "Transceiver");
			shown += " | " + click(f, "Segment") + " " + string.Join(" ", new ArrayList(list.Items).ToArray());
			f.Close();
		};
		Application.Idle += idle;
		Assert.Equal(0, StartNetworkSimulation.Main(new string[0]));
		// The empty receiver of t1 leaves a trailing space, hence the two spaces before seg1.
		Assert.Equal("0 Time: 0 | Time: 0 t1:  seg1:", shown);
	}

	[Fact]
	public void WindowConnectsNetworkAndReportsFullSegment()
	{
		// Shown first, since PerformClick only clicks a button that can be selected.
		form_.Show();
		// Rows 0 to 2 are t1 to t3 and rows 3 to 5 are seg1 to seg3.
		foreach(string b in new string[] { "Transceiver", "Transceiver", "Transceiver", "Segment", "Segment", "Segment" })
			click(form_, b);
		Assert.Equal("Select two segments, or a transceiver and a segment", click(form_, "Connect", 0));
		Assert.Equal("Time: 0", click(form_, "Connect", 0, 3));
		click(form_, "Connect", 3, 4);
		click(form_, "Connect", 1, 4);
		// Selected in list order, these are t3 and seg1; seg1 already has t1 and seg2, so the
		// transceiver is refused with code 42, and joining seg1 to seg3 next fails on seg1's own
		// side with code 40.
		Assert.Equal("Error 42: Maximum Number of Neighbors reached for FullDuplexLinkSegment", click(form_, "Connect", 2, 3));
		Assert.Equal("Error 40: Maximum Number of Neighbors reached for FullDuplexLinkSegment", click(form_, "Connect", 3, 5));
		click(form_, "Send", 0);
		click(form_, "Tick");
		click(form_, "Tick");
		Assert.Equal("t2: p1 (Blue)", sim_.getComponents()[1].ToString());
		form_.Close();
	}

	[Fact]
	public void PacketCrossesOneSegmentEachTickAndRefreshesTheWindow()
	{
		build(true);
		ListBox list = (ListBox)find(form_, typeof(ListBox), null);
		// The four rows show that a state change during build refreshed the window.
		Assert.Equal(4, list.Items.Count);
		t1_.send(part("p1"), sim_.getTime());
		Assert.Equal("seg1: p1 (Blue)", seg1_.ToString());
		sim_.tick();
		Assert.Equal("seg1: | seg2: p1 (Blue)", seg1_ + " | " + seg2_);
		sim_.tick();
		Assert.Equal("seg2: | t2: p1 (Blue) | t1: ", seg2_ + " | " + t2_ + " | " + t1_);
	}

	[Fact]
	public void CollisionCorruptsAndNoiseReplaces()
	{
		build(false);
		t1_.send(part("p1"), 0);
		t1_.send(part("p2"), 0);
		// Two parts from the same side at the same time collide into one corrupted part that
		// carries both packets.
		Assert.Equal("seg1: p1,p2 corrupted (Blue)", seg1_.ToString());
		t1_.send(new NoisePacketPart(new Packet("p3")), 0);
		t1_.send(part("p4"), 0);
		// Noise replaces the corrupted part, and p4, sent after it, does not show.
		Assert.Equal("seg1: p3 (Red)", seg1_.ToString());
		sim_.tick();
		Assert.Equal("t2: p3 (Red)", t2_.ToString());
	}

	[Fact]
	public void DisconnectDropsPendingPartAndStopsTraffic()
	{
		build(true);
		t1_.send(part("p1"), 0);
		sim_.tick();
		seg1_.removeConnection(seg2_);
		seg2_.removeConnection(seg1_);
		// Parting the segments drops p1, which seg2 held for t2.
		Assert.Equal("seg2:", seg2_.ToString());
		t1_.send(part("p2"), sim_.getTime());
		t1_.disconnect(seg1_);
		t1_.send(part("p3"), sim_.getTime());
		sim_.tick();
		sim_.tick();
		Assert.Equal("seg1: | t2: ", seg1_ + " | " + t2_);
	}

	[Fact]
	public void SegmentForwardsOncePerTickAndOnlyEarlierParts()
	{
		build(false);
		t1_.send(part("p1"), 0);
		// A tick at the part's own time does not forward it.
		seg1_.clockTick(0);
		Assert.Equal("seg1: p1 (Blue)", seg1_.ToString());
		sim_.tick();
		t1_.send(part("p2"), 0);
		// A second tick at time 1 does not forward p2, though p2 is older.
		seg1_.clockTick(1);
		Assert.Equal("seg1: p2 (Blue) | t2: p1 (Blue)", seg1_ + " | " + t2_);
	}

	[Fact]
	public void NewerPartFromSameSideForwardsTheOlder()
	{
		build(false);
		t1_.send(part("p1"), 0);
		t1_.send(part("p2"), 1);
		// Without any tick, the newer part pushes the held one on to t2.
		Assert.Equal("seg1: p2 (Blue) | t2: p1 (Blue)", seg1_ + " | " + t2_);
	}

	[Fact]
	public void SavedNetworkLoadsIntoNewSimulationAndGoesOn()
	{
		build(false);
		t1_.send(part("p1"), 0);
		MemoryStream file = new MemoryStream();
		sim_.save(file);
		file.Position = 0;
		frmMain f = new frmMain();
		GUISimulation loaded = GUISimulation.createSimulation(f);
		f.setGUISimulation(loaded);
		loaded.load(file);
		ArrayList c = loaded.getComponents();
		Assert.Equal("seg1: p1 (Blue)", c[2].ToString());
		loaded.tick();
		Assert.Equal(4, ((ListBox)find(f, typeof(ListBox), null)).Items.Count);
		((Transceiver)c[0]).send(part("p2"), loaded.getTime());
		loaded.tick();
		Assert.Equal("t2: p1 (Blue), p2 (Blue)", c[1].ToString());
	}
}
