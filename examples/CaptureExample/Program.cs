using System;
using DesktopCapture;

// Set DESKTOP_IMAGE to an image file to capture that instead of the stand-in's gradient.
Console.WriteLine($"{new DesktopDuplicator().CaptureDesktop()} ms for 100 desktop copies");
