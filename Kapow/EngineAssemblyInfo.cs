using System.Runtime.CompilerServices;

// The tests drive the input manager, stage and console through their internal members.
[assembly: InternalsVisibleTo("Soldier.Tests")]
