/*
 * Produces a machine identifier from the MAC address of the first network interface, in
 * GetAllNetworkInterfaces order, that is not loopback and has address bytes, and reports the
 * machine name.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace GalriNex
{
    /// <summary>
    /// 本机硬件标识
    /// </summary>
    public class HardID
    {
        //第一块网卡的MAC地址,各字节十六进制以':'连接
        public string GetHardID()
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                byte[] mac = ni.GetPhysicalAddress().GetAddressBytes();
                // Bytes 0x00, 0x1A, 0xFF give "00:1A:FF"; if no interface qualifies, the loop ends
                // and the method returns an empty string.
                if (ni.NetworkInterfaceType != NetworkInterfaceType.Loopback && mac.Length > 0)
                    return string.Join(":", mac.Select(b => b.ToString("X2")).ToArray());
            }
            return "";
        }

        public string getComputerName()
        {
            return Environment.MachineName;
        }
    }
}
