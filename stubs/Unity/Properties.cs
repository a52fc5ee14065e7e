// Only the tests may reach the stand-ins' internals (the billing answer among them).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("InsectsWar.Tests")]
