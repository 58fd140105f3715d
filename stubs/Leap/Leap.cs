// Stand-in for the hand sensor's SDK (namespace Leap), with only the members that Program.cs calls:
// no sensor is here, so the frames come from the text file named by the environment variable
// LEAP_FRAMES, one line a frame, one word a hand, one character a finger ('1' extended, '0' not).
// Past the last line, or with no such file, a frame has no hands.
using System;
using System.Collections.Generic;
using System.IO;

namespace Leap
{
    public class Gesture
    {
        public enum GestureType
        {
            TYPE_SCREEN_TAP
        }
    }

    public class FingerList : List<bool>
    {
        public List<bool> Extended()
        {
            return FindAll(extended => extended);
        }
    }

    public class Frame
    {
        public FingerList Fingers = new FingerList();
    }

    public class Controller
    {
        Queue<string> lines = new Queue<string>();

        public Controller()
        {
            string path = Environment.GetEnvironmentVariable("LEAP_FRAMES");
            if (path != null && File.Exists(path))
            {
                lines = new Queue<string>(File.ReadAllLines(path));
            }
        }

        public void EnableGesture(Gesture.GestureType type)
        {
        }

        public Frame Frame()
        {
            Frame frame = new Frame();
            if (lines.Count > 0)
            {
                foreach (char finger in lines.Dequeue().Replace(" ", ""))
                {
                    frame.Fingers.Add(finger == '1');
                }
            }
            return frame;
        }

        public void Dispose()
        {
        }
    }
}
