// PK rank lists (the index is the title of TitleTextPair.Refresh(int)).
public enum PKRanklistType { Total, Week }
