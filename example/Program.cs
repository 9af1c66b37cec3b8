// The start: plays the game in the console, one typed action a line (see README.md).
using System;

Engine engine = new Engine (Console.Out);
string line;
while (!engine.quit && (line = Console.ReadLine ()) != null) {
	engine.Do (line);
}
