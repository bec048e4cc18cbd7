/*
 * Replays scripted sessions through Program.Play: steps are split on '|', and each splits on '='
 * into an input line and an expected fragment. A step passes when the fragment occurs in the
 * report, followed by the bat hit box's active flag and anything the step printed. The step
 * 'title' reloads scene 0 instead.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zaldaren;

public class SpyBirdTests {
	[Theory]
	[InlineData("title", "title|1 R=scene 0|2 Space=new count: 0")]
	[InlineData("move", "10 1 0=-5.5,-4.5|10 1 1=-4.09,-3.09")]
	[InlineData("pick up, swing", "0=key False|1 a=bat False|13 bat key a=bat True|0=key True|13=bat False|1 a=bat False|40|1 a=bat True")]
	[InlineData("patrol", "100=-3.5,2.5|1=-3.5,2.42|112=-0.38,-3.5 stunned True|236=4.54,2.5|51=4.53,2.42|348=-3.54,2.5")]
	[InlineData("no path into a wall", "38 1 0|36 0 1=PATHFINDING FAILED")]
	[InlineData("sight, chase", "45 1 0|40 0 1=sight False|128=stunned True|15 1 0|10 0 -1|105=sight False|1=1.48,-2.94 stunned False out False sight True|6=1.49,-2.26|20 0 -1=sight False|51=4.5,2.47")]
	[InlineData("busted", "35 0 1|45 1 0=busted 1 defended 0 timeScale 0|2 a=new count: 0|0=busted 0 defended 0 timeScale 1")]
	[InlineData("stun", "213=-0.38,-3.5 stunned True|50 1 0=-0.38,-3.5 stunned True out False sight False|49=-0.38,-3.5 stunned True|3=-0.3,-3.5 stunned False out False sight True")]
	[InlineData("defend", "1 bat|212=stunned True|5 0 1|33 1 0=stunned True out False|1 a=out True|49=defended 0 timeScale 1|31=defended 1 timeScale 0|1 R=defended 0 timeScale 1|2 Return=scene 0")]
	public void Plays(string job, string script) {
		SceneManager.LoadScene(0);
		Program.Play("2 a");
		// Read once, so every step reports this same object even after later scene loads.
		var batCollider = (GameObject)typeof(player).GetField("_batCollider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player.Instance);
		foreach(string step in script.Split('|')) {
			var log = new StringWriter();
			Console.SetOut(log);
			// The appended '=' gives a step without '=' an empty fragment, which always matches,
			// so such steps only play input.
			string[] line = (step + "=").Split('=');
			if(step == "title") SceneManager.LoadScene(0);
			else Assert.True((Program.Play(line[0]) + " bat " + batCollider.activeSelf + log).Contains(line[1]), job + ": " + step);
		}
	}
}
