using System;
using System.Diagnostics;

namespace MyTools
{
   /// <summary>
   /// Reads total CPU load, the CPU load of this process and available RAM through performance
   /// counters.
   /// </summary>
   public class SystemUsage
   {
       protected static PerformanceCounter cpuCounter;
       protected static PerformanceCounter cpuCounterInstance;
       protected static PerformanceCounter ramCounter;
       private long maxmem;
       private long minmem;
       private float maxcpu;
       private float mincpu;
       private float maxram;
       private float minram;
   
       public SystemUsage()
       {
           // The total CPU counter needs no process instance, so it is created first; a later
           // failure leaves only the remaining counters null, and their getters then return 0
           // instead of throwing.
           try
           {
               // The counters are shared by all instances; those of an earlier one are released.
               if (cpuCounter != null) cpuCounter.Dispose();
               cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");

               string instanceName = GetCurrentProcessInstanceName();
   
               if (cpuCounterInstance != null) cpuCounterInstance.Dispose();
               cpuCounterInstance = new PerformanceCounter("Process", "% Processor Time", instanceName);
    
               // Mono has no "Memory" category; its "Mono Memory" category counts in bytes too.
               if (ramCounter != null) ramCounter.Dispose();
               if (PerformanceCounterCategory.Exists("Memory"))
                   ramCounter = new PerformanceCounter("Memory", "Available Bytes");
               else
                   ramCounter = new PerformanceCounter("Mono Memory", "Available Physical Memory");

               // Min and max start at the current value so the first sample cannot fall outside
               // the range.
               maxmem = minmem = System.Environment.WorkingSet;

               // CPU bounds start inverted (min 100, max 0) so the first real sample replaces
               // both.
               mincpu = 100.0f;
               maxcpu = 0.0f;

               maxram = minram = getAvailableRAM();
           }
           catch { }
       }
   
      private static string GetCurrentProcessInstanceName()
      {
         Process currentProcess = Process.GetCurrentProcess();
         int pid = currentProcess.Id;
        
         return GetProcessInstanceName(pid);
      }
   
      /// <summary>
      /// Process instance names repeat for processes with the same name (with a numeric suffix), so
      /// the instance is found by matching its "ID Process" value to the pid.
      /// </summary>
      private static string GetProcessInstanceName(int pid)
      {
         PerformanceCounterCategory cat = new PerformanceCounterCategory("Process");
         string[] instances = cat.GetInstanceNames();

         foreach (string instance in instances)
         {
            // Mono names each instance "pid/name" and its "ID Process" counter reads 0, so the
            // pid is found in the name there.
            if (instance.StartsWith(pid + "/"))
               return instance;
             
            using(PerformanceCounter cnt = new PerformanceCounter("Process", 
                                                                  "ID Process", instance, true))
            {
               // Reads the raw value, which is available at once; NextValue would need a second
               // sample.
               int val = (int) cnt.RawValue;
               if (val == pid)
               {
                  return instance;
               }
            }
         }
         // Reached when no instance carries the pid, for example if the process list changed
         // during the loop.
         throw new Exception("Could not find performance counter " +
             "instance name for current process. This is truly strange ...");
      }
   
      /// <summary>
      /// The first NextValue call on a new counter returns 0; later calls give the load since the
      /// previous call.
      /// </summary>
      public float getCurrentCpuUsageTotal()
      {
            if (cpuCounter != null)
         return cpuCounter.NextValue();
         return 0;
      }

      public float getCurrentCpuUsageInstance()
      {
         if (cpuCounterInstance != null)
         return cpuCounterInstance.NextValue();
         return 0;
      }

      public float getAvailableRAM()
      {
          if (ramCounter != null) return ramCounter.NextValue();
          return 0;
      }


   }
}
