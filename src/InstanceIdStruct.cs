/*
 * Uses the same packing as IdStruct without the time field: the process sits in the low 18 bits
 * and the 64-bit value is shifted above it.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct InstanceIdStruct
{
    public ulong Value;

    public int Process;

    public long ToLong()
    {
        long result = 0;
        result |= (uint)this.Process;
        // Example: process 3 and value 2 give 3 | 524288 = 524291; the long constructor masks off
        // 3 and shifts the rest back to 2.
        result |= (long) this.Value << 18;
        return result;
    }

    public InstanceIdStruct(long id)
    {
        ulong v = (ulong) id;
        this.Process = (int) (v & 262143ul);
        v >>= 18;

        this.Value = v;
    }

    public InstanceIdStruct(int process, ulong value)
    {
        this.Process = process;
        this.Value = value;
    }

    public override string ToString()
    {
        return $"process: {this.Process}, value: {this.Value}";
    }
}
