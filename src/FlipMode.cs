/// <summary>
/// Five flip start choices: FromBottom plus four corner variants, two of them horizontal.
/// </summary>
public enum FlipMode
{
	FromBottom,
	FromBLCorner,
	FromBRCorner,
	FromBLCornerHorisontal,
	FromBRCornerHorisontal
}
