using System; using System.Diagnostics; using System.Linq;
class P { static void Main() { foreach (var p in Process.GetProcesses().Where(x => { try { return x.ProcessName.Contains("excel") || x.ProcessName.Contains("perl"); } catch { return false; } })) Console.WriteLine(p.Id + " [" + p.ProcessName + "] [" + p.MainWindowTitle + "]"); } }
