// The program's start here: the app on the stand-in phone, driven by commands on standard input
// (one a line, so a file of them can be piped in), each answered with the screen that follows.
using PhoneHost;

using var phone = Phone.Start();
Console.WriteLine(phone.Screen);
Console.WriteLine("(help lists the commands)");
while (Console.ReadLine() is { } line)
{
    line = line.Trim();
    if (line.Length == 0 || line.StartsWith('#'))
        continue;
    if (Console.IsInputRedirected)
        Console.WriteLine("> " + line);
    if (line == "quit")
        break;
    Console.WriteLine(phone.Run(line));
}
