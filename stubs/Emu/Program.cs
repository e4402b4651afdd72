// Stand-in for the EMU, the external unit at the other end of the program's serial link.
//   mono Emu.exe PORT
// opens its end of the line (a pty from socat), prints each model value that SerialCtl sends,
// decoded as SerialCtl encodes it, and sends each line typed on standard input, "opcode value"
// (2 sample rate in 10 Hz steps, 3 amplitude in tenths, 4 frequency in Hz, 5 pulse width in us),
// as the two-byte command that SerialCtl reads.
using System;
using System.IO;
using System.Threading;

namespace Emu
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono Emu.exe PORT");
                return 2;
            }
            FileStream fromProgram = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            FileStream toProgram = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            new Thread(() => printValues(fromProgram)) { IsBackground = true }.Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                byte opcode, value;
                if (words.Length != 2 || !byte.TryParse(words[0], out opcode) || !byte.TryParse(words[1], out value))
                {
                    Console.Error.WriteLine("type: opcode value, each 0..255");
                    continue;
                }
                toProgram.Write(new byte[] { opcode, value }, 0, 2);
                toProgram.Flush();
            }
            return 0;
        }

        /// <summary>
        /// Each value is a little-endian ushort mapping -0.6..0.6 onto 0..65535.
        /// </summary>
        private static void printValues(FileStream fromProgram)
        {
            byte[] value = new byte[2];
            int have = 0;
            int read;
            while ((read = fromProgram.Read(value, have, 2 - have)) > 0)
            {
                have += read;
                if (have < 2)
                    continue;
                have = 0;
                Console.WriteLine((BitConverter.ToUInt16(value, 0) * 1.2 / 0xFFFF - 0.6).ToString("0.0000"));
            }
        }
    }
}
