// Stand-in for Managed DirectX 1.1's DirectSound: there is no sound device here, so a buffer
// reads its file (a missing one throws) and Play plays nothing.
using System;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectSound
{
    public enum CooperativeLevel { Normal = 1 }

    public enum BufferPlayFlags { Default = 0 }

    public class Device
    {
        public void SetCooperativeLevel(Control owner, CooperativeLevel level) { }
    }

    public class SecondaryBuffer
    {
        readonly byte[] data;

        public SecondaryBuffer(string fileName, Device device)
        {
            data = File.ReadAllBytes(Host.ExistingPath(fileName));
        }

        public void Play(int priority, BufferPlayFlags flags) { }
    }
}
