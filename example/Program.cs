// The start: plays the Unity player with the scene, one typed command a line on standard input.
using System;

var scene = new Scene();
Console.WriteLine(scene.State());
// Ends at the end of input, where ReadLine gives null.
for (var line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
    Console.WriteLine(scene.Run(line));
}
