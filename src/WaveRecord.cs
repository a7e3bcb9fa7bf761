/*
 * A tab-delimited row of level, wave and competency read by FileHelpers, which skips the first
 * header line.
 */
using FileHelpers;

[IgnoreFirst(1)]
[DelimitedRecord("\t")]
public class WaveRecord
{
    public int level;

    public int wave;

    public float competency;
}
