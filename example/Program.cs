// The start: boots the game at its Splash scene and plays the commands read from standard input.
using System;

Example.Start(null);
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
	Example.Run(line);
