// Bag item ids, item groups and the server's bag operations ("ope").
public enum BagType { AddTime = 1, Revive = 2 }

/// <summary>
/// BagType ids start at 1; these enums start at 0 in declaration order.
/// </summary>
public enum BagGroupType { NONE }

public enum BagOpe { Add, Dec, Show, Assign }
