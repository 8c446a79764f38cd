// Number reading: the Calibration scene's NumberReader, filled from its Data xml.
using System;
using System.Linq;
using AudioGameHub.Host;
using UnityEngine;
using Xunit;

public class NumberReaderTests
{
    /// <summary>
    /// TestKit.Reset clears the host, and Engine.Build runs SceneKit's setup of the reader. The
    /// lambda's captured variable hands the built reader back.
    /// </summary>
    static NumberReader NewReader()
    {
        TestKit.Reset();
        NumberReader reader = null;
        Engine.Build(() => reader = SceneKit.MakeNumberReader("NumberReader", "Tutorial"));
        return reader;
    }

    /// <summary>Queues with `queue`, reads to the end and returns the clips played.</summary>
    static string Hear(NumberReader reader, Action queue)
    {
        int from = Engine.Log.Count;
        // Calling stopReading first keeps clips left from an earlier Hear out of this one. The
        // last fact shows that a stop leaves nothing to play.
        reader.stopReading();
        queue();
        reader.startReading();
        // getTime is the time the queue still needs, so running a tenth of a second past it lets
        // the last clip start and be logged.
        Engine.Run(reader.getTime() + 0.1f);
        // Log lines containing "] play " are split on spaces, and word 2 is taken as the clip
        // name.
        return string.Join(" ", Engine.Log.Skip(from).Where(l => l.Contains("] play ")).Select(l => l.Split(' ')[2]));
    }

    [Fact]
    public void ReadsWholeNumbersNegativesAndDecimals()
    {
        NumberReader reader = NewReader();
        // N adds Numbers_ to names that start with a digit. N("1", "100", "5") gives "Numbers_1
        // Numbers_100 Numbers_5", while words such as Minus stay as they are.
        string N(params string[] names) { return string.Join(" ", names.Select(n => char.IsDigit(n[0]) ? "Numbers_" + n : n)); }

        Assert.Equal(N("13"), Hear(reader, () => reader.readNumber(13)));
        Assert.Equal(N("40"), Hear(reader, () => reader.readNumber(40)));
        Assert.Equal(N("1", "100", "5"), Hear(reader, () => reader.readNumber(105)));
        Assert.Equal(N("2", "1000", "19"), Hear(reader, () => reader.readNumber(2019)));
        Assert.Equal(N("1", "1000000"), Hear(reader, () => reader.readNumber(1000000)));
        // The number is read in groups of three: 999 as 9 hundred 90 9 billion, 005 as 5 million,
        // the 000 thousands group not at all, then 110 as 1 hundred 10.
        Assert.Equal(N("9", "100", "90", "9", "1000000000", "5", "1000000", "1", "100", "10"),
            Hear(reader, () => reader.readNumber(999005000110)));
        Assert.Equal(N("1", "1000000000000000"), Hear(reader, () => reader.readNumber(1000000000000000)));
        // 10^15 is still read, but 2 * 10^15 gives the single TooLong clip.
        Assert.Equal(N("TooLong"), Hear(reader, () => reader.readNumber(2000000000000000)));
        Assert.Equal(N("Minus", "7"), Hear(reader, () => reader.readNumber(-7)));
        // The fraction .25 is read as a number, 20 5, after Point.
        Assert.Equal(N("3", "Point", "20", "5"), Hear(reader, () => reader.readFloat(3.25f)));
        TestKit.NoExceptions();
    }

    [Fact]
    public void PitchPauseAndTimeLeft()
    {
        NumberReader reader = NewReader();
        reader.readNumberWithPitch(7, 1.5f);
        reader.addPause(1f);
        reader.addToQueue(reader.point);
        // getTime counts the queued clips and the one-second pause, 2 seconds in all here.
        Assert.Equal(2f, reader.getTime(), 2);

        reader.startReading();
        Engine.Run(1f);                      // half way through the pause
        Assert.Equal(1f, reader.getTime(), 1);
        Assert.Single(TestKit.Printed("play Numbers_7 (NumberReader) pan 0 pitch 1.5"));
        Assert.Empty(TestKit.Printed("play Point"));

        Engine.Run(1.1f);
        Assert.Single(TestKit.Printed("play Point (NumberReader) pan 0 pitch 1 "));
        // With the queue done, the time left is 0 and the reader is no longer playing.
        Assert.Equal(0f, reader.getTime());
        Assert.False(reader.isPlaying);

        reader.readNumberWithPitch(21, 1.5f);   // two clips, one pitch
        reader.readNumberWithPitch(7, 0.5f);
        reader.startReading();
        Engine.Run(reader.getTime() + 0.1f);
        // Only the second call's clip is checked, and it plays once at the second pitch, 0.5.
        Assert.Single(TestKit.Printed("play Numbers_7 (NumberReader) pan 0 pitch 0.5 "));
    }

    [Fact]
    public void SkipPauseResumeStopAndFade()
    {
        NumberReader reader = NewReader();
        AudioSource voice = reader.GetComponent<AudioSource>();
        foreach (int n in new[] { 1, 2, 3, 4, 5 }) reader.addToQueue(reader.singleDigits[n]);
        reader.startReading();
        Engine.Run(0.1f);
        Assert.True(reader.skip());                      // 2 at once
        Assert.Single(TestKit.Printed("play Numbers_2"));

        // While paused, no clip plays for two seconds. After resumeReading, clip 3 follows within
        // 0.6 seconds.
        reader.pauseReading();
        Engine.Run(2f);
        Assert.Empty(TestKit.Printed("play Numbers_3"));
        reader.resumeReading();
        Engine.Run(0.6f);
        Assert.Single(TestKit.Printed("play Numbers_3"));

        // The fade lowers the volume over time: partway at 0.3 seconds, 0 by 0.8 seconds. Then the
        // source stops and the queue is emptied.
        reader.fadeAndStopReading();
        Engine.Run(0.3f);
        Assert.InRange(voice.volume, 0.01f, 0.99f);
        Engine.Run(0.5f);
        Assert.Equal(0f, voice.volume);
        Assert.False(voice.isPlaying);
        Assert.Equal(0f, reader.getTime());

        // The volume is restored because the fade left it at 0.
        voice.volume = 1f;
        reader.addToQueue(reader.singleDigits[6]);
        reader.addToQueue(reader.singleDigits[7]);
        reader.startReading();
        reader.stopReading();
        Engine.Run(1f);
        Assert.Empty(TestKit.Printed("play Numbers_7"));
        // A stop right after start plays nothing more, and skip reports false with nothing queued.
        Assert.False(reader.skip());
        TestKit.NoExceptions();
    }
}
