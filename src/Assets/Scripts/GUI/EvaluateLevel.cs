// 成绩评级，名字即 GameConfigTranscript 的 evaluate 与评级图名；F 为未通过
public enum EvaluateLevel
{
	F,
	C,
	B,
	A,
	S
}
