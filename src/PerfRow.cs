/*
 * Reads CPU, available memory, disk and operating system figures from one host through WMI in the
 * root\cimv2 namespace. Connect must be called first and must return 1, because it builds the
 * scope and the objects that every getter uses. GetCPU and GetDisk keep the previous raw sample in
 * fields and report the change since then, so their first call after Connect compares against
 * zero. Their percentages come back as en-US text with two decimals.
 */
using System;
using System.Windows.Forms;
using System.Management;
using System.Net;

namespace PerfGrid
{
    class PerfRow	
	{

		private System.Management.ManagementPath mPath_CPU;
		private System.Management.ManagementPath mPath_Mem;
		private System.Management.ManagementPath mPath_Disk;
        private System.Management.ManagementPath mPath_SysInfo;
		
		private System.Management.ManagementObject mObject_CPU;		
		private System.Management.ManagementObject mObject_Disk;	
        private System.Management.ManagementObject mObject_Os;	
		
		private System.Management.ManagementScope mgmtScope;
		private System.Management.ManagementObjectCollection moc;
		private System.Management.ManagementClass mc;
		private System.Management.ConnectionOptions options;		

		/// <summary>
		/// Previous raw disk sample, kept between GetDisk calls on the raw path.
		/// </summary>
		private ulong prevBase;
		private ulong prevTime;

		/// <summary>
		/// Previous raw CPU counter and timestamp, kept between GetCPU calls.
		/// </summary>
		private ulong u_oldCPU;	
		private ulong u_oldNano;


		private string strHostName;
		private string strUserName;
		private string strPassword;
		private System.Globalization.NumberFormatInfo nfi;

		private decimal drpct;

		public PerfRow(string strH, string strU, string strP)
		{	
			
			strHostName = strH;
			strUserName = strU;
			strPassword = strP;	
			
			// The en-US culture is used regardless of machine settings, so the decimal point is
			// always '.', which Form1's parse relies on; with two decimal digits and "N", 1234.567
			// becomes "1,234.57".
			nfi = new System.Globalization.CultureInfo( "en-US",      // U.S. english
				false ).NumberFormat;			
			nfi.NumberDecimalDigits = 2;
		}


		/// <summary>
		/// Returns 1 on success and 0 when connecting throws UnauthorizedAccessException or
		/// COMException; other exceptions propagate to the caller.
		/// </summary>
		public int Connect()
		{
			// Set a reference to Name Space in remote host. This machine, by its name in any case, as
			// localhost or by one of its addresses, is reached without credentials, as WMI refuses
			// them on a local connection.
			IPAddress ipHost;
			if(String.Compare(Dns.GetHostName(), strHostName, true)==0 || String.Compare(strHostName, "localhost", true)==0
				|| (IPAddress.TryParse(strHostName, out ipHost) && (IPAddress.IsLoopback(ipHost)
				|| Array.IndexOf(Dns.GetHostAddresses(Dns.GetHostName()), ipHost)>=0)))
			{
				mgmtScope = 
					new ManagementScope("\\\\" + strHostName + "\\root\\cimv2");
			}
			else
			{
				
				options = new ConnectionOptions();
				options.Username=strUserName;
				options.Password=strPassword;

				mgmtScope = 
					new ManagementScope("\\\\" + strHostName + "\\root\\cimv2",options);
			}

			try
			{
				// The scope connects here, so a wrong name or wrong credentials fail now rather
				// than in the getters.
				mgmtScope.Connect();
			}
			catch (System.UnauthorizedAccessException)
			{
				// No permission for namespace
				return 0;
				
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				                         
				// No server or other error
				return 0;
					
			}

            //set reference to the OperatingSystem class
            mPath_SysInfo = new ManagementPath();
            mPath_SysInfo.RelativePath = "Win32_OperatingSystem";
            mObject_Os = new ManagementClass(mgmtScope, mPath_SysInfo, null);

            //Set a reference to CPU Management object
            mPath_CPU = new ManagementPath();
            // Only the processor instance named '0' is read.
            mPath_CPU.RelativePath =
                "Win32_PerfRawData_PerfOS_Processor.Name='0'";
            mObject_CPU = new ManagementObject(mgmtScope, mPath_CPU, null);

            //Set a reference to Memory Management object
            mPath_Mem = new ManagementPath();
            mPath_Mem.RelativePath =
                "Win32_PerfRawData_PerfOS_Memory";
            // Memory is held as a class, and GetMem enumerates its instances on every call.
            mc = new ManagementClass(mgmtScope, mPath_Mem, null);

            //Set a reference to Disk Management object
            mPath_Disk = new ManagementPath();
            String osIdentify;
            // The disk class is chosen from the caption GetOperatingSystem returns: on "6.0.6000"
            // the formatted class, which GetDisk reads directly, otherwise the raw class with its
            // base counter.
            osIdentify = GetOperatingSystem(string.Empty);            
            if (osIdentify.Equals("6.0.6000"))
                mPath_Disk.RelativePath ="Win32_PerfFormattedData_PerfDisk_PhysicalDisk.Name='_Total'";
            else
                mPath_Disk.RelativePath ="Win32_PerfRawData_PerfDisk_PhysicalDisk.Name='_Total'";
            mObject_Disk = new ManagementObject(mgmtScope,mPath_Disk, null);

            return 1;
		}

		public string GetDisk(string os)
		{
			// Get reloads the object's property values from the host on each call.
			mObject_Disk.Get();
            // The os argument is replaced by a fresh caption query, so the caller's value has no
            // effect.
            os = GetOperatingSystem(string.Empty);
            ulong timeBase,time;
            if (os.Equals("6.0.6000")) 
            {
                // On this path PercentDiskTime is taken as the percentage itself.
                time=(ulong)mObject_Disk.Properties["PercentDiskTime"].Value;

                drpct = time;
                return drpct.ToString("N", nfi);
            }
            else
            {
                timeBase = (ulong)mObject_Disk.Properties["PercentDiskTime_Base"].Value;
                time = (ulong)mObject_Disk.Properties["PercentDiskTime"].Value;
                           
                Decimal preBase = System.Convert.ToDecimal(prevBase);
                Decimal preTime = System.Convert.ToDecimal(prevTime);
                Decimal newBase = System.Convert.ToDecimal(timeBase);
                Decimal t = System.Convert.ToDecimal(time);

                // Both differences are previous minus new, so their signs cancel: prevTime 200,
                // time 450, prevBase 1000, timeBase 1500 give (-250 × 100) / (-500) = 50.00; equal
                // bases throw DivideByZeroException.
                drpct = (preTime - t) * 100 / (preBase - newBase);
                // The samples are stored after the calculation, so the next call measures from
                // this one.
                prevBase = timeBase;
                prevTime = time;

                return drpct.ToString("N", nfi);
            }

			
		}

		public string GetCPU()
		{

            decimal l_CPU = 0;

			mObject_CPU.Get();
			ulong t = (ulong)mObject_CPU.Properties["PercentProcessorTime"].Value;
			ulong n = (ulong)mObject_CPU.Properties["TimeStamp_Sys100NS"].Value;

            Decimal newCPU = System.Convert.ToDecimal(t);
            Decimal newNano = System.Convert.ToDecimal(n);
            Decimal oldCPU = System.Convert.ToDecimal(u_oldCPU);
            Decimal oldNano = System.Convert.ToDecimal(u_oldNano);

			// The counter's rise as a share of the timestamp's rise is taken from 1: a rise of
			// 30,000,000 over 50,000,000 gives (1 - 0.6) × 100 = 40.00; an unchanged timestamp
			// throws DivideByZeroException.
			l_CPU =( 1 -((newCPU-oldCPU) / 
				(newNano-oldNano)))* 100;

			u_oldCPU = t;
			u_oldNano = n;

			return l_CPU.ToString("N", nfi);
		}

		public string GetMem()
		{
			ulong l_Mem = 0;
			
			// Instances are fetched again on each call and their AvailableMBytes summed; with no
			// instances the result is "0". The value is whole megabytes, formatted in the current
			// culture.
			moc = mc.GetInstances();	// get all memory instances

			foreach ( ManagementObject mo in moc )
			{
				l_Mem += (ulong)mo.Properties["AvailableMBytes"].Value;
			}
			moc.Dispose();

			return System.Convert.ToString(l_Mem);
		}

        public string GetOperatingSystem(string tOs)
        {
            // The class is reloaded, but the caption comes from the separate query below on the
            // same scope.
            mObject_Os.Get();

            SelectQuery queryObj = new SelectQuery("Select Caption from Win32_OperatingSystem");
            ManagementObjectSearcher searcherObj = new ManagementObjectSearcher(mgmtScope, queryObj);

            ManagementObjectCollection mocOs = searcherObj.Get();
            // If several instances come back the last Caption wins; if none do, tOs is returned as
            // passed. Each caption is also written to the console.
            foreach (ManagementObject mOs in mocOs)
	            {
		            Console.WriteLine("Value = {0}",
			            mOs["Caption"]);
                                  
                    tOs =(string) mOs["Caption"];
	            }
            mocOs.Dispose();
            return tOs;
        }

        /// <summary>
        /// Describes the local machine from Environment.OSVersion, not the remote host; a platform
        /// or version no case matches leaves op as the caller passed it. Example: Win32NT with
        /// major 5 and minor 1 gives "Windows XP".
        /// </summary>
        public string Getos(string op)
        {

            OperatingSystem os = System.Environment.OSVersion;
            switch (os.Platform)
            {
                case System.PlatformID.Win32Windows:
                    switch (os.Version.Minor)
                    {
                        case 0:
                            op = "Windows 95";
                            break;
                        case 10:
                            if (os.Version.Build == 2222)
                                op = "Windows 98 Second Edition";
                            else
                                op = "Windows 98";
                            break;
                        case 90:
                            op = "Windows Me";
                            break;
                    }
                    break;

                case System.PlatformID.Win32NT:

                    switch (os.Version.Major)
                    {
                        case 3:
                            op = "Window NT 3.51";
                            break;
                        case 4:
                            op = "Windows NT 4.0";
                            break;
                        case 5:
                            if (os.Version.Minor == 0)
                                op = "Windows 2000";
                            else
                                op = "Windows XP";
                            break;
                        case 6:
                            op = "Vista";
                            break;
                    }
                    break;
            }


            return op.ToString();
            
            
        }
	
	}

}//Name Space
