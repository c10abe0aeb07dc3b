using System;
using UnityEngine;
using Xunit;

public class DialogueTests
{
	[Fact]
	public void Explore()
	{
		var w = new System.IO.StreamWriter("/tmp/dlg/out.txt"); w.AutoFlush = true; Console.SetError(w);
		Environment.SetEnvironmentVariable("STUB_STEAM_LANGUAGE", "english");
		Engine.Reset();
		Scenes.Register();
		Engine.AddScene("Talk", () => {
			Engine.Fill(new GameObject("Mouse"), "{\"GameMouseController\": {}}");
			Engine.Fill(new GameObject("Advisor"), "{\"GameConversationAgent\": {\"conversationScript\": \"Dialogue/DemoAgent\", \"name\": \"DemoAgent\"}}");
		});
		Engine.Start("Talk");
		Engine.Run(1);
		GameConversationAgent a = (GameConversationAgent)UnityEngine.Object.FindObjectOfType(typeof(GameConversationAgent));
		a.StartConversation();
		Game.Do("wait 1.5");
		Console.Error.WriteLine(Host.Screen());
		Game.Do("click 1");
		Console.Error.WriteLine(Host.Screen());
		Game.Do("click 1");
		Console.Error.WriteLine(Host.Screen());
		Game.Do("click 3");
		Console.Error.WriteLine(Host.Screen());
		Console.Error.WriteLine("canMove " + MouseController.get.canMove + " talking " + ConversationAgent.isAnyTalking);
	}
}
