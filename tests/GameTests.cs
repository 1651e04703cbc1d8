using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void Explore()
    {
        var gm = Ride(1000, 100000);
        var log = new System.Text.StringBuilder();
        for (int i = 0; i < 60; i++)
        {
            Engine.Step(100);
            log.AppendLine(Program.Status() + " errors " + Engine.errors);
        }
        System.IO.File.WriteAllText("/tmp/log", log.ToString());
    }
}
