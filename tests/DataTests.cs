/*
 * Checks the data-driven pieces outside any scene: the mission CSV parsed into tasks, CSV table
 * lookups by header, row name and column-letter cell address, and Sounder playing a clip by name.
 * The constructor resets shared static state through Fresh.Start and loads an empty registered
 * scene, so each test builds its own objects on a blank scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    public DataTests()
    {
        Fresh.Start();
        Engine.RegisterScene("Empty", () => { });
        Engine.LoadScene("Empty");
    }

    [Fact]
    public void TheMissionsFileParsesIntoAMissionPerLevel()
    {
        var controller = new GameObject("Tasks").AddComponent<TaskController>();
        controller.Mission = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Missions.csv")));
        controller.Parse();

        // Tasks are indexed by mission level from 0 through MaxLevel, hence MaxLevel + 1 entries.
        Assert.Equal(StaticData.MaxLevel + 1, controller.tasks.Count);
        Task catching = controller.tasks[10];
        Assert.Equal(TaskAction.Catch, catching.taskAction);
        Assert.Equal("Catch 7 small, 3 medium and 1 large preys", catching.description);
        // A catch task keeps one (species, count) pair per kind of prey, in the order its
        // description lists them.
        Assert.Equal(new[] { (Species.Small, 7), (Species.Medium, 3), (Species.Large, 1) }, catching.task_keys_values.Select(p => (p.task_key, p.value)));
        Task exp = controller.tasks[3];
        // An exp task carries its target in NeedExp and has no species pairs.
        Assert.Equal((TaskAction.GainExp, 750, 0), (exp.taskAction, exp.NeedExp, exp.task_keys_values.Count));
    }

    [Fact]
    public void CsvLookupsUseEachMatchingCellAndColumnLetters()
    {
        CSVTool.CSV table = new GameObject("Table").AddComponent<CSVTool.CSV>();
        table.Parse("Name,Count,Count,Exp\nSmall,1,2,10\nMedium,3,4,20\nSmall,5,6,30");
        // With a duplicated header, GetRowsByName yields one column per matching header cell, each
        // read top to bottom, so the two Count columns give 1 3 5 and 2 4 6.
        Assert.Equal(new[] { "1 3 5", "2 4 6" }, table.GetRowsByName("Count").Select(r => string.Join(" ", r.Select(c => c.Value))));
        // Intersections crosses every column with that header with every row with that name: two
        // Count columns give two cells for Medium, and two Small rows give two Exp cells.
        Assert.Equal(new[] { "3", "4" }, table.Intersections("Count", "Medium").Select(c => c.Value));
        Assert.Equal(new[] { "10", "30" }, table.Intersections("Exp", "Small").Select(c => c.Value));

        // The sub table keeps the source addresses, so C3 still reads the 4 from the Medium row.
        CSVTool.CSV sub = table.GetSubTable("B2", "C3");
        Assert.True(sub.gameObject);
        Assert.Equal("4", sub["C3"].Value);

        // Parse replaces the earlier cells; 28 columns run past Z, so index 27 is AB (A = 0, Z =
        // 25, AA = 26, AB = 27).
        table.Parse(string.Join(",", Enumerable.Range(0, 28)));
        Assert.Equal("27", table["AB1"].Value);
    }

    [Fact]
    public void SounderPlaysAShippedClip()
    {
        Sounder sounder = new GameObject("Sounder").AddComponent<Sounder>();
        sounder.Play("event");
        Assert.Contains(sounder.GetComponentsInChildren<AudioSource>(), s => s.clip.name == "event" && s.isPlaying);
        Assert.True(sounder.IsPlaying("event"));
    }
}
