/*
 * Packs a process number, a 16-bit value and a time into one long and unpacks it again, with bits
 * 0-17 for the process, 18-33 for the value and 34 upward for the time.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct IdStruct
{
    public uint Time;

    public ushort Value;

    public int Process;

    public long ToLong()
    {
        long result = 0;
        // Example: process 5, value 1 and time 2 give 5 | 262144 | 34359738368 = 34360000517.
        result |= (uint)this.Process;
        result |= (long) this.Value << 18;
        result |= (long) this.Time << 34;
        return result;
    }

    public IdStruct(int process, uint time, ushort value)
    {
        this.Process = process;
        this.Time = time;
        this.Value = value;
    }

    public IdStruct(long id)
    {
        ulong v = (ulong) id;
        this.Process = (int) (v & 262143ul);
        v >>= 18;

        this.Value = (ushort) (v & 65535ul);
        v >>= 16;

        this.Time = (uint) v;
    }

    public override string ToString()
    {
        return $"process: {this.Process}, time: {this.Time}, value: {this.Value}";
    }
}
