/*
 * Each test drives a fresh game through its text commands or calls its singletons directly, then
 * checks printed lines, screen text, PlayerPrefs or private fields against the number the rule
 * should give. Where a distance must be exact, the torso is made kinematic and moved by hand.
 * Prefs set after a first game carry over into a second game built with keepPrefs.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Slips in the game's rules, each seen through the game as it plays.
public class SlipTests {

	[Fact]
	public void GameOverCountsUpAShortRunToItsTotals() {
		Game game = TestGame.Playing();
		GameMaster.GM.AddExperience(100);
		TestGame.Torso.isKinematic = true;
		TestGame.Torso.transform.position = new Vector3(10, 1, 0);
		// Two frames let the distance at x 10 register before the hero dies, and the count-up then
		// gets 160 frames; only the last screen is checked for the totals.
		game.Do("frames 2");
		GameMaster.GM.HeroScript.Die();
		game.Do("frames 100");
		string screen = game.Do("frames 60");
		Assert.Contains("GameOverScore: 10 METERS\n", screen);
		Assert.Contains("GameOverExp: EXP GAINED: 100\n", screen);
	}

	[Fact]
	public void StatsScreenAtTheTopLevelAndItsLevelBounds() {
		// The first game starts from empty prefs, and the level written after it is read by the
		// second game, which keeps them.
		new Game();
		PlayerPrefs.SetInt("CurrentXPLevel", 18);
		Game game = new Game(keepPrefs: true);
		string screen = game.Do("press Character");
		Assert.Contains("StatsExperience: TOTAL EXP 0 / 1235980\n", screen);
		// At level 18 the up key leaves both the shown level and the saved one at 18, and the down
		// key from level 1 leaves 1.
		Assert.Contains("StatsLevel: LVL 18\n", game.Do("key UpArrow"));
		Assert.Equal(18, PlayerPrefs.GetInt("CurrentXPLevel"));
		GameMaster.GM.SetLevel(1);
		game.Do("key DownArrow");
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentXPLevel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HurtSoundsTakeTurnsEvenly() {
		Game game = new Game();
		for (int i = 0; i < 300; i++) {
			AudioController.AC.PlayHurtSound();
		}
		string[] played = game.Printed.Where(l => l.StartsWith("sound: Hurt")).ToArray();
		Assert.Equal(300, played.Length);
		// Zipping the list with itself shifted by one pairs each sound with the one played before
		// it, so any sound repeated twice in a row fails the test.
		Assert.All(played.Skip(1).Zip(played, (now, before) => now != before), Assert.True);
		Assert.InRange(played.Count(p => p == "sound: Hurt5"), 40, 90);
	}

	[Fact]
	public void LevelUpRaisesTheSupplyChanceAsTheNextLoadWill() {
		TestGame.Playing();
		RandomlyTurnIntoSupplyBox box = GameMaster.GM.SupplyBoxObjectPool.SupplyBoxScripts[0];
		// One level up raises the chance by 0.0125, from 0.0625 to 0.075, compared to four decimal
		// places.
		Assert.Equal(0.0625f, TestGame.Field<float>(box, "ChanceForSupplyDrop"), 4);
		GameMaster.GM.SupplyBoxObjectPool.AddSupplyBoxOnLevelUp();
		Assert.Equal(0.075f, TestGame.Field<float>(box, "ChanceForSupplyDrop"), 4);
	}

	[Fact]
	public void StickPushedAlongXEqualsMinusYAims() {
		Game game = TestGame.Playing();
		// The stick moves from (1000, 400) to (1040, 360), a step of +40 in x and -40 in y. With
		// screen y growing upward that is -45 degrees, which Unity reports as 315.
		game.Do("touch 2 1000 400");
		game.Do("touch 2 1040 360");
		game.Do("frames 1");
		Assert.Equal(315f, GameMaster.GM.HeroWeaponScript.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void BoxesPlacedWithoutRandomRotationKeepTheirs() {
		TestGame.Playing();
		MovableObjectPool pool = GameMaster.GM.SupplyBoxObjectPool;
		int kept = 0;
		for (int i = 0; i < 8; i++) {
			foreach (RandomlyTurnIntoSupplyBox box in pool.SupplyBoxScripts) {
				// Every box is first turned to 30 degrees, so a placed box reads 0 if it got a
				// fresh rotation and 30 if it kept its own. At least one of the eight must keep
				// it.
				box.transform.eulerAngles = new Vector3(0, 0, 30);
			}
			pool.SetObject(new Vector2(20 + i, 1), false);
			float turn = pool.SupplyBoxScripts.First(b => b.transform.position.x == 20 + i).transform.eulerAngles.z;
			Assert.True(Mathf.Abs(turn) < 0.01f || Mathf.Abs(turn - 30) < 0.01f);
			kept += Mathf.Abs(turn - 30) < 0.01f ? 1 : 0;
		}
		Assert.True(kept > 0);
	}

	[Fact]
	public void FirstColourShiftStartsFromTheBackgroundsColour() {
		Game game = TestGame.Playing();
		tk2dSprite background = game.Find("BackgroundColour").GetComponent<tk2dSprite>();
		Color start = background.color;
		GameMaster.GM.CamMovementScript.StartColorShift(new Color(1, 0, 0));
		TestGame.Torso.isKinematic = true;
		TestGame.Torso.transform.position = new Vector3(2, 1, 0);
		game.Do("frames 2");
		Assert.InRange(background.color.g, start.g - 0.05f, start.g);
		Assert.InRange(background.color.a, 0.99f, 1f);
	}

	[Fact]
	public async Task PageFetchGivesTheFirstEightyCharactersOfAGoodPage() {
		new Game();
		// Binding to port 0 lets the system pick a free port, which is then released so the HTTP
		// server can take it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string site = "http://127.0.0.1:" + port + "/";
		HttpListener server = new HttpListener();
		server.Prefixes.Add(site);
		server.Start();
		Task serving = Task.Run(() => {
			// The server answers exactly four requests: 404 must give an empty string and 299
			// still counts as success. The fetch made after the server stops must also give an
			// empty string.
			for (int i = 0; i < 4; i++) {
				HttpListenerContext context = server.GetContext();
				string path = context.Request.Url.AbsolutePath;
				byte[] body = Encoding.UTF8.GetBytes(path == "/long" ? new string('x', 200) : "hello");
				context.Response.StatusCode = path == "/missing" ? 404 : path == "/last" ? 299 : 200;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
		Assert.Equal("hello", AdsByUnity.ABU.GetHtmlFromUrl(site + "short"));
		Assert.Equal(new string('x', 80), AdsByUnity.ABU.GetHtmlFromUrl(site + "long"));
		Assert.Equal("", AdsByUnity.ABU.GetHtmlFromUrl(site + "missing"));
		Assert.Equal("hello", AdsByUnity.ABU.GetHtmlFromUrl(site + "last"));
		await serving.WaitAsync(System.TimeSpan.FromSeconds(5));
		server.Stop();
		Assert.Equal("", AdsByUnity.ABU.GetHtmlFromUrl(site + "closed"));
	}
}
