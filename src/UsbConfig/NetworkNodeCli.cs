/*
 * Collects bytes from a device's command-line interface until a received chunk ends in '>'. It
 * then splits the buffered text into the echoed command and its output lines, raises Reply, and
 * afterwards raises Prompt. SendCommand writes only once per prompt, so a second command cannot go
 * out before the previous answer has ended with a prompt.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Calderix.UsbConfig
{
    internal class NetworkNodeCli
    {
        const int BufferSize = 1024;
        byte[] buffer = new byte[BufferSize];
        private int pos;
        private bool prompt;

        public event EventHandler Prompt;
        public event CliWriteEventHandler Write;
        public event CliReplyEventHandler Reply;

        public void Feed(byte[] buf)
        {
            // If the new chunk would bring the total to 1024 bytes or more, the whole buffer and
            // the new chunk are discarded and collection restarts empty.
            if ((pos + buf.Length) < buffer.Length)
            {
                Array.Copy(buf, 0, buffer, pos, buf.Length);
                pos += buf.Length;
                // Only the last byte of each chunk is checked, so a '>' in the middle of a chunk
                // does not end a reply.
                if (buffer[pos - 1] == '>') // prompt
                {
                    parseReply();
                    pos = 0;
                    prompt = true;
                    Prompt?.Invoke(this, new EventArgs());
                }
            }
            else
                pos = 0;
        }

        private void parseReply()
        {
            string s = Encoding.ASCII.GetString(buffer, 0, pos);
            string[] lines = s.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // For "ipcfg\r\nA\r\nB\r\n>", the lines are "ipcfg", "A", "B" and ">". The first line
            // becomes the command, the last line is dropped as the prompt, and "A" and "B" become
            // data. With fewer than three lines there is no data, so Reply is not raised.
            if (lines.Length < 3)
                return;
            string cmd = lines[0];
            List<string> data = new List<string>();
            for (int i = 1; i < lines.Length - 1; i++)
            {
                data.Add(lines[i]);
            }

            Reply?.Invoke(this, new CliReplyEventArgs(cmd, data));
        }

        internal void SendCommand(string cmd)
        {
            // The flag is cleared on sending and set again only when Feed sees the next prompt. A
            // command sent in between is dropped without notice.
            if (prompt)
            {
                prompt = false;
                Write?.Invoke(this, new CliWriteEventArgs(cmd + "\r\n"));
            }
        }

        /// <summary>
        /// Unlike SendCommand, this ignores the prompt flag and always writes a bare line break.
        /// </summary>
        internal void Enter()
        {
            Write?.Invoke(this, new CliWriteEventArgs("\r\n"));
        }

    }
}
