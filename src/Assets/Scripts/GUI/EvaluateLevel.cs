// Result grades; F = not passed.
public enum EvaluateLevel { F, C, B, A, S }
