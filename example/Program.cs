// The start: the host's part. Builds the scenes, loads Menu and runs typed commands until the
// input ends (see README.md).
using System;
using System.Globalization;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var host = new Host();
string line;
while ((line = Console.ReadLine()) != null) host.Run(line);
