/*
 * Resolves the local host name through DNS and returns the text form of every address in the
 * resulting entry, in the order given.
 */
using System.Collections.Generic;
using System.Net;

public static class NetHelper
{
    public static string[] GetAddressIPs()
    {
        List<string> addressIPList = new List<string>();
        IPHostEntry e = Dns.GetHostEntry(Dns.GetHostName());
        foreach (IPAddress ipAddress in e.AddressList)
        {
            addressIPList.Add(ipAddress.ToString());
        }

        return addressIPList.ToArray();
    }
}
