using System;
using System.Threading;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ZzStartProbe : IClassFixture<StartFixture>
{
    readonly ITestOutputHelper o;
    public ZzStartProbe(StartFixture f, ITestOutputHelper o) { this.o = o; }

    void Try(string name, Action a)
    {
        try { a(); for (int i = 0; i < 20; i++) { PlayerLoop.RunFrame(); Thread.Sleep(2); } o.WriteLine("OK " + name); }
        catch (Exception e) { o.WriteLine("FAIL " + name + ": " + e.GetType().Name + " " + e.Message + "\n" + e.StackTrace.Split('\n')[0] + "\n" + (e.StackTrace.Split('\n').Length > 1 ? e.StackTrace.Split('\n')[1] : "")); }
    }

    [Fact]
    public void Probe()
    {
        foreach (var n in UISystem.AllUIList)
        {
            string name = n;
            Try(name, () => { UISystem.ShowUI(name); });
        }
        foreach (var kv in UISystem.CurUIList) o.WriteLine("have " + kv.Key + " " + (kv.Value != null));
    }
}
