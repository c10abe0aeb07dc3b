using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class PathTests
{
	/// <summary>A NavMesh (or HeightMesh) on its own object, its fields read as a scene's are.</summary>
	static T Mesh<T>(string json) where T : Component
	{
		return Engine.Fill(new GameObject("Mesh").AddComponent<T>(), json);
	}

	static string Points(params float[] xyz)
	{
		List<string> points = new List<string>();
		for (int i = 0; i < xyz.Length; i += 3)
			points.Add(string.Format(CultureInfo.InvariantCulture, "{{\"x\":{0},\"y\":{1},\"z\":{2}}}", xyz[i], xyz[i + 1], xyz[i + 2]));
		return "[" + string.Join(",", points) + "]";
	}

	/// <summary>Squares of 1 m from -1.5 to 1.5 around a hole in the middle; the row above the hole red, the one below blue.</summary>
	static NavMesh Ring()
	{
		List<float> vertices = new List<float>();
		List<string> areas = new List<string>();
		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 4; j++)
				vertices.AddRange(new[] { i - 1.5f, 0, j - 1.5f });
		for (int i = 0; i < 3; i++)
			for (int j = 0; j < 3; j++)
				if (i != 1 || j != 1)
					areas.Add(string.Format("{{\"indices\":[{0},{1},{2},{3}],\"color\":\"{4}\"}}", i * 4 + j, i * 4 + j + 1, i * 4 + j + 5, i * 4 + j + 4, j == 2 ? "RED" : j == 0 ? "BLUE" : "WHITE"));
		return Mesh<NavMesh>("{ \"vertices\": " + Points(vertices.ToArray()) + ", \"areas\": [" + string.Join(",", areas) + "] }");
	}

	static List<Vector3> Waypoints(NavPath path)
	{
		List<Vector3> points = new List<Vector3>();
		for (int i = 0; i < path.Count; i++) points.Add(path[i]);
		return points;
	}

	static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
	{
		Assert.True((expected - actual).magnitude <= within, "expected " + expected + " but got " + actual);
	}

	[Fact]
	public void PathGoesAroundAHoleOnTheMeshTheCheaperWay()
	{
		Engine.Reset();
		NavMesh ring = Ring();
		Assert.NotNull(ring.GetNodeFromPosition(new Vector3(-1, 0, 0)));
		Assert.NotNull(ring.GetNodeFromPosition(new Vector3(1, 0, 1), true));
		Assert.Null(ring.GetNodeFromPosition(new Vector3(0, 0, 0)));
		NavNode lastNode = null;
		Assert.False(ring.IsPointOutside(new Vector3(1, 0, 1), ref lastNode));
		Assert.True(ring.IsPointOutside(new Vector3(0.2f, 0, -0.1f), ref lastNode));

		Vector3 from = new Vector3(-1, 0, 0), to = new Vector3(1, 0, 0);
		List<Vector3> below = Waypoints(ring.FindPath(from, to, new CostFactors { red = 10 }));
		Assert.Equal(3, below.Count);
		Near(new Vector3(-0.5f, 0, -0.5f), below[0]);
		Near(new Vector3(0.5f, 0, -0.5f), below[1]);
		Near(to, below[2]);
		List<Vector3> above = Waypoints(ring.FindPath(from, to, new CostFactors { blue = 10 }));
		Near(new Vector3(-0.5f, 0, 0.5f), above[0]);
		Near(new Vector3(0.5f, 0, 0.5f), above[1]);
		// Every step of the walk stays on the mesh
		Vector3 last = from;
		foreach (Vector3 point in above)
		{
			for (float t = 0; t <= 1; t += 0.05f)
				Assert.NotNull(ring.GetNodeFromPosition(last + (point - last) * t));
			last = point;
		}
	}

	[Fact]
	public void HeightUnderAPointAndTheGroundARayMeets()
	{
		Engine.Reset();
		// A slope rising 1 m for every 2 m of x
		HeightMesh slope = Mesh<HeightMesh>("{ \"vertices\": " + Points(0, 0, 0, 0, 0, 4, 4, 2, 4, 4, 2, 0) + ", \"triangles\": [0,1,2,0,2,3] }");
		Vector3 point = new Vector3(1, 0, 3);
		Assert.Equal(0.5f, slope.GetNodeFromPosition(point).GetHeight(point), 3);
		Vector3 ground;
		Assert.True(slope.GetPointFromRay(new Ray(new Vector3(-1, 5, 2), new Vector3(1, -1, 0)), out ground));
		Near(new Vector3(8f / 3, 2f / 3 * 2, 2), ground);
	}

	[Fact]
	public void UnreachableTargetsAndPointsOffTheMesh()
	{
		Engine.Reset();
		// Two islands that share no side
		NavMesh islands = Mesh<NavMesh>("{ \"vertices\": " + Points(-3, 0, -1, -3, 0, 1, -1, 0, 1, -1, 0, -1, 1, 0, -1, 1, 0, 1, 3, 0, 1, 3, 0, -1)
			+ ", \"areas\": [ {\"indices\":[0,1,2,3]}, {\"indices\":[4,5,6,7]} ] }");
		List<Vector3> path = Waypoints(islands.FindPath(new Vector3(-2, 0, 0), new Vector3(2, 0, 0), null));
		Assert.Single(path);
		Near(new Vector3(-1, 0, 0), path[0]);
		path = Waypoints(islands.FindPath(new Vector3(-2, 0, 0), new Vector3(-2, 0, 5), null));
		Assert.Single(path);
		Near(new Vector3(-2, 0, 1), path[0]);
		// A start off the mesh steps onto it first
		path = Waypoints(islands.FindPath(new Vector3(-2, 0, -3), new Vector3(-2, 0, 0), null));
		Assert.Equal(2, path.Count);
		Near(new Vector3(-2, 0, -1), path[0]);
		Near(new Vector3(-2, 0, 0), path[1]);
		Assert.Null(islands.GetNodeFromPosition(new Vector3(0, 0, 0)));

		// Replaced mesh data is picked up only with the automatic graph update
		islands.vertices = new[] { new Vector3(-3, 0, -1), new Vector3(-3, 0, 1), new Vector3(3, 0, 1), new Vector3(3, 0, -1), Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
		Assert.Null(islands.GetNodeFromPosition(new Vector3(0, 0, 0)));
		Assert.NotNull(islands.GetNodeFromPosition(new Vector3(0, 0, 0), true));

		// Off the height mesh, a ray misses and a point gets the plane of the nearest triangle
		HeightMesh slope = Mesh<HeightMesh>("{ \"vertices\": " + Points(0, 0, 0, 0, 0, 4, 4, 2, 4, 4, 2, 0) + ", \"triangles\": [0,1,2,0,2,3] }");
		Vector3 ground;
		Assert.False(slope.GetPointFromRay(new Ray(new Vector3(6, 10, 2), -Vector3.up), out ground));
		Vector3 beyond = new Vector3(6, 0, 2);
		Assert.Equal(3f, slope.GetNodeFromPosition(beyond).GetHeight(beyond), 3);
	}

	const string floor = "[{\"x\":-5,\"y\":0,\"z\":-5},{\"x\":-5,\"y\":0,\"z\":5},{\"x\":5,\"y\":0,\"z\":5},{\"x\":5,\"y\":0,\"z\":-5}]";
	const string ground = "[{\"x\":-8,\"y\":0,\"z\":-8},{\"x\":-8,\"y\":0,\"z\":8},{\"x\":8,\"y\":0,\"z\":8},{\"x\":8,\"y\":0,\"z\":-8}]";

	/// <summary>A room walked by clicks through the game's mouse controller: a walkable floor inside wider ground, a table,
	/// the player at the origin and a guard (both of the player's template, whose obstacle shape is a circle).</summary>
	static Agent Room()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.AddScene("Interior", delegate
		{
			new GameObject("GameController").AddComponent<GameController>();
			Engine.Fill(new GameObject("Camera"), "{ \"CameraController\": {}, \"Camera\": {}, \"Transform\": { \"position\": { \"x\": 0, \"y\": 10, \"z\": -10 }, \"eulerAngles\": { \"x\": 45, \"y\": 0, \"z\": 0 } } }");
			Engine.Fill(new GameObject("Floor"), "{ \"PathFinder\": {}, \"NavMesh\": { \"scene\": \"Interior\", \"vertices\": " + floor + ", \"areas\": [ { \"indices\": [0,1,2,3] } ] }, "
				+ "\"HeightFinder\": {}, \"HeightMesh\": { \"scene\": \"Interior\", \"vertices\": " + ground + ", \"triangles\": [0,1,2,0,2,3] } }");
			Engine.Fill(new GameObject("ObstacleController"), "{ \"ObstacleController\": { \"obstacleLayers\": { \"value\": 513 } } }");
			Engine.Fill(new GameObject("Table"), "{ \"BoxCollider\": {}, \"Transform\": { \"position\": { \"x\": 2, \"y\": 0, \"z\": 1.7 } } }");
			new GameObject("MouseController").AddComponent<GameMouseController>();
			Engine.Fill(new GameObject("Player").AddComponent<Player>(), "{ \"_templateID\": \"Player\", \"scene\": \"Interior\" }");
			Engine.Fill(new GameObject("Guard").AddComponent<Agent>(), "{ \"_templateID\": \"Player\", \"scene\": \"Interior\" }");
		});
		Engine.Start("Statistics");
		Application.LoadLevel(Application.levelCount - 1);
		Engine.Run(0.5f);
		Agent guard = GameController.get.agents.Find(a => a.name == "Guard");
		guard.position = new Vector3(-3, 0, 3);
		Engine.Step();
		return guard;
	}

	static Vector3 Click(float x, float y)
	{
		Game.Do(string.Format("mouse {0} {1}", x, Screen.height - y));
		Vector3 point;
		HeightFinder.get.GetMesh().GetPointFromRay(CameraController.main.ScreenPointToRay(Input.mousePosition), out point);
		Game.Do("hit Floor");
		return point;
	}

	[Fact]
	public void AClickOnWalkableGroundWalksThePlayerThereAndStops()
	{
		Room();
		Vector3 target = Click(700, 200);
		Assert.True(target.z < -4, "the click is meant near the floor's edge");
		Vector3 halfway = Player.get.position;
		Assert.True(halfway.magnitude > 1 && (halfway - target).magnitude > 1, "the player is not on the way: " + halfway);
		Engine.Run(4);
		Near(target, Player.get.position);
		Engine.Run(1);
		Near(target, Player.get.position);

		// Ground beyond the floor is not walkable
		Vector3 beyond = Click(900, 300);
		Assert.True(beyond.x > 5);
		Engine.Run(2);
		Near(target, Player.get.position);
	}

	[Fact]
	public void WalksGoAroundObstaclesAndAgentsPushAsTheyRank()
	{
		Agent guard = Room();
		// The table (2, 1.7), 1 m square, stands on the straight way
		Player.get.MoveTo(new Vector3(4, 0, 3.4f), false);
		for (int frame = 0; frame < 100; frame++)
		{
			Engine.Step();
			Vector3 p = Player.get.position;
			Assert.False(p.x > 1.5f - 0.25f && p.x < 2.5f + 0.25f && p.z > 1.2f - 0.25f && p.z < 2.2f + 0.25f, "walked into the table at " + p);
		}
		Near(new Vector3(4, 0, 3.4f), Player.get.position);

		// The guard outranks the player: he walks straight on and pushes the player aside
		Player.get.position = new Vector3(0, 0, 3);
		Engine.Step();
		guard.AddAction(new MoveAction(new Vector3(3, 0, 3)));
		Engine.Run(5);
		Near(new Vector3(3, 0, 3), guard.position);
		Assert.True(Mathf.Abs(Player.get.position.z - 3) > 0.5f, "the player was not pushed: " + Player.get.position);

		// The player goes around him
		Player.get.MoveTo(new Vector3(5, 0, 3), false);
		float closest = Mathf.Infinity;
		for (int frame = 0; frame < 100; frame++)
		{
			Engine.Step();
			closest = Mathf.Min(closest, (Player.get.position - guard.position).magnitude);
		}
		Near(new Vector3(5, 0, 3), Player.get.position);
		Near(new Vector3(3, 0, 3), guard.position);
		Assert.True(closest > 0.5f, "the player came " + closest + " near the guard");
	}

	[Fact]
	public void AWayFromACornerOfOneObstacleStillGoesAroundTheNext()
	{
		Room();
		// The player stands on a corner of the table's safe zone, where going around it leads; the way on grazes the
		// table and then crosses a crate
		Vector2 corner = new Obstacle(GameObject.Find("Table").GetComponent<Collider>()).GetAvoidancePoint(new Vector2(0, 1), new Vector2(4, 1));
		Engine.Fill(new GameObject("Crate"), "{ \"BoxCollider\": {}, \"Transform\": { \"position\": { \"x\": 4, \"y\": 0, \"z\": 0.87 } } }");
		Player.get.position = new Vector3(corner.x, 0, corner.y);
		Engine.Step();
		Vector3 target = new Vector3(corner.x + 5, 0, corner.y + 0.01f);
		Assert.Equal(ObstacleController.Avoidance.AVOID, ObstacleController.get.GetSafeTargetPosition(Player.get, 0, ref target));
	}

	[Fact]
	public void ObstacleShapesAndATargetInsideOne()
	{
		Agent guard = Room();
		// A circle is kept as a box of the template's obstacle size
		BoxCollider box = Player.get.puppetCollider as BoxCollider;
		Assert.NotNull(box);
		Assert.Equal(Player.get.template.obstacleSize, box.size);

		// An agent placed away from the origin is an obstacle where it stands
		GameObject porterObject = new GameObject("Porter");
		porterObject.transform.position = new Vector3(-1.5f, 0, -1.5f);
		Agent porter = Engine.Fill(porterObject.AddComponent<Agent>(), "{ \"_templateID\": \"Player\", \"scene\": \"Interior\" }");
		porter.position = new Vector3(-1.5f, 0, -1.5f);
		Engine.Step();
		Vector3 onPorter = porter.position;
		Assert.Equal(ObstacleController.Avoidance.UNREACHABLE, ObstacleController.get.GetSafeTargetPosition(Player.get, 0.1f, ref onPorter));

		// A target inside the table's safe zone is unreachable: the walk ends at its border, on the near side
		Obstacle table = new Obstacle(GameObject.Find("Table").GetComponent<Collider>());
		Vector3 target = new Vector3(2, 0, 1.7f);
		Assert.Equal(ObstacleController.Avoidance.UNREACHABLE, ObstacleController.get.GetSafeTargetPosition(Player.get, 0.1f, ref target));
		Player.get.MoveTo(new Vector3(2, 0, 1.7f), false);
		Engine.Run(5);
		foreach (Vector3 end in new[] { target, Player.get.position })
		{
			Assert.False(table.IsPointInside(new Vector2(end.x, end.z)), end + " is inside the table's safe zone");
			Assert.True(table.SqrDistance(new Vector2(end.x, end.z)) < 0.01f && end.x < 2 && end.z < 1.7f, end + " is not at the near border");
		}

		// A box whose center is off its origin stands around its center
		BoxCollider tableBox = GameObject.Find("Table").GetComponent<BoxCollider>();
		tableBox.center = new Vector3(1, 0, 0);
		Obstacle moved = new Obstacle(tableBox);
		Assert.True(moved.IsPointInside(new Vector2(3, 1.7f)) && !moved.IsPointInside(new Vector2(2, 1.7f)) && !moved.IsPointInside(new Vector2(5, 1.7f)));
		tableBox.center = Vector3.zero;

		// A box turned 45 degrees keeps its corners, not the square around it
		Obstacle square = new Obstacle(GameObject.Find("Table").GetComponent<Collider>());
		Vector2 diagonal = new Vector2(2.8f, 2.5f);
		Assert.True(square.IsPointInside(diagonal));
		GameObject.Find("Table").transform.eulerAngles = new Vector3(0, 45, 0);
		Assert.False(new Obstacle(GameObject.Find("Table").GetComponent<Collider>()).IsPointInside(diagonal));
		Assert.True(new Obstacle(GameObject.Find("Table").GetComponent<Collider>()).IsPointInside(new Vector2(3.1f, 1.7f)));

		// An agent whose obstacle shape is none is no obstacle
		GameObject crate = new GameObject("Crate");
		ObstacleController.get.AddObstacle(guard, crate, Obstacle.Shape.NONE);
		Assert.Null(crate.GetComponent<Collider>());
	}
}
