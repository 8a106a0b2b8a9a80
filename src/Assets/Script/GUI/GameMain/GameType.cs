// Game kinds (their names are also sent to the server) and play modes.
public enum GameType { None, Quiz, Link, FlyBird, Mole, Ballute, ImageGuess, Exam }

public enum ModeType { EASY, HARD, NET, MATCH }
