/*
 * Reads the Leap Motion controller's count of extended fingers in an endless loop and sends each
 * count over a serial port as one character, pausing 650 ms after each send. The constructor hooks
 * process exit to close the port and dispose the controller, enables screen-tap gestures, opens
 * the port and shows a console menu before starting the loop. The menu's song choice only changes
 * the note text redrawn above each send, and the constructor never returns.
 */
using System;
using System.IO.Ports;
using Leap;

using System.Timers;

namespace LeapMotionSpeakerController
{
    class Program
    {

        static void Main(string[] args)
        {
            new Program();
        }

        /// <summary>
        /// Fixed settings of 9600 baud, no parity, 8 data bits and one stop bit, so the receiving
        /// device must use the same framing.
        /// </summary>
        SerialPort sp = new SerialPort("COM14", 9600, Parity.None, 8, StopBits.One);
        string userInput = " ";
        string notesToPrint = " ";
        /// <summary>
        /// These note strings are only printed to the console; the bytes sent on the port come from
        /// the finger count alone.
        /// </summary>
        string mary = " 5  4  3  4  5  5  5  4  4  4  5  7  7  5  4  3  4  5  5  5  5  4  4  5  4  3 ";
        string happyBirthday = " 7  7  1  7  3  2  7  7  1  7  4  3  7  7  7  5  3  2  1  6  6  5  3  4  3";
        Leap.Controller controller = new Leap.Controller();
        Leap.Frame frame = new Leap.Frame();

        public Program()
        {
            // Registered before the port opens, so the close handler also runs when goToMenu ends
            // the process through Environment.Exit.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => OnApplicationQuit();
            controller.EnableGesture(Gesture.GestureType.TYPE_SCREEN_TAP);

            if (!sp.IsOpen) {
                OpenConnection();
                // Drops any bytes the device sent before the program started.
                sp.DiscardInBuffer();
            }
            Console.Write("Connection Successful!\n\n");
            // Any input other than "1" or "2" ends the process here with exit code 1.
            goToMenu();
            System.Threading.Thread.Sleep(2000);

            // Each pass reads one frame and sends one character; the loop only stops when the
            // process is terminated.
            while (true)
            {
                serialSender(getLeapMotion());
            }
        }


        public bool goToMenu()
        {
            Console.Write("**************************************************************\n");
            Console.Write("Welcome to the Luft Maestro!!!\n");
            Console.Write("What would you like to do??\n\n");
            Console.Write("1.                   Give me song notes!!\n");
            Console.Write("2.                   Go to manual mode   \n");
            Console.Write("3.                   Exit application   \n");
            Console.Write("**************************************************************\n\n");

            userInput = Console.ReadLine();
            Console.Write("You just input "+ userInput + " \n");
            if (userInput == "1")
            {
                Console.Write("Entering note menu\n");
                // A song choice other than "1" or "2" leaves only a single space to display.
                notesToPrint = goToNoteMenu();
            }
            else if (userInput == "2")
            {
                Console.Write("Entering manual mode\n");
            }
            else
            {
                Console.Write("\n\nExiting application, good bye!! :) :) :)\n\n");
                Environment.Exit(1);
            }

            return true;
        }


        public string goToNoteMenu()
        {
            Console.Write("**************************************************************\n");
            Console.Write("What song would you like to play??\n\n");
            Console.Write("1.                   \" Mary Had a Little Lamb\"\n");
            Console.Write("2.                   \" Happy Birthday\" \n");
            Console.Write("3.                    Go to manual mode\n");
            Console.Write("**************************************************************\n\n");

            userInput = Console.ReadLine();

            if (userInput == "1")
            {
                return mary;
            }
            else if (userInput == "2")
            {
                return happyBirthday;
            }
            else
            {
                return " ";
            }
        }


        public int getLeapMotion()
        {

            /**
             * Depending on how many fingers you show, the output will be according numbers.*/
            frame = controller.Frame();
            // Only extended fingers are counted, so an open hand gives 5 and a fist gives 0.
            return frame.Fingers.Extended().Count;

        }
        /**
         * Send the info that you serialize to the actual device. */
        public void serialSender(int output)
        {
            char[] sendToSerial = new char[1];
            // Adding 96 maps counts onto character codes: 1 becomes 'a' (97) and 5 becomes 'e'
            // (101), while 0 becomes '`' (96).
            sendToSerial[0] = Convert.ToChar(output+96);
            // If the port is closed, the write is skipped, but the screen still redraws and the
            // delay still applies.
            if (sp.IsOpen) {
                sp.Write(sendToSerial, 0, 1);
            }

            Console.Clear();
            Console.Write("\n\n\n" + notesToPrint);
            Console.Write("\n\n\n\n\n\n\n\n\nsending "+ output + "\n\n");

            // This fixed pause limits output to about one character every 0.65 seconds.
            System.Threading.Thread.Sleep(650); //this is the speed of the notes
        }

        /**
         *This opens the serial port that will allow us to serialize data*/
        public void OpenConnection()
        {
            if (sp != null)
            {
                // Open throws if the named port is absent or in use, and the exception leaves the
                // constructor before the menu appears.
                sp.Open();
                sp.ReadTimeout = 25;
                Console.Write("Port Opened!\n");
            }
            else
            {
                if (sp.IsOpen)
                {
                    Console.Write("Port is already open");
                }
                else
                {
                    Console.Write("Port == null");
                }
            }
        }

        /**
         *This will close the port once the user exits the application*/
        void OnApplicationQuit()
        {
            // The controller is disposed even when the port was never open.
            if (sp.IsOpen)
            {
                Console.Write("connection closed!");
                sp.Close();
            }
            controller.Dispose();
        }


    }
}
