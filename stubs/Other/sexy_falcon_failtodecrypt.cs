// Stand-in for the encrypted-value library: the exception it throws when a value fails to decrypt.
public class sexy_falcon_failtodecrypt : System.Exception { }
