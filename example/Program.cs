// The start: builds the scene and runs a player's commands, one a line, until the input ends or the game quits.
using System;
using UnityEngine;

Game.Build();
Game.Run("wait 0.02");
string line;
while(!Application.hasQuit && (line = Console.ReadLine()) != null)
{
	try
	{
		Game.Run(line);
	}
	catch(Exception e)
	{
		Console.WriteLine((e.InnerException ?? e).Message);
	}
}
// Unity saves the prefs when the player quits.
PlayerPrefs.Save();
