// The start: loads scene Init and runs the player loop, its frames paced in real time, for the
// seconds given (default 60); then sends the application pause and quit messages.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 60f;
Engine.Start("Init");
var clock = Stopwatch.StartNew();
int frames = Mathf.CeilToInt(seconds / Engine.FrameTime);
for (int i = 1; i <= frames; i++)
{
    Engine.Step();
    int wait = (int)(i * Engine.FrameTime * 1000 - clock.ElapsedMilliseconds);
    if (wait > 0) Thread.Sleep(wait);
}
Engine.Pause(true);
Engine.Quit();
