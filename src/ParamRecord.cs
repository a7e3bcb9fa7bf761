/*
 * Reads tab-separated rows, skipping the first line and any line starting with "//".
 */
using UnityEngine;
using FileHelpers;

[IgnoreCommentedLines("//")]
[IgnoreFirst(1)]
[DelimitedRecord("\t")]
public class ParamRecord {

	public byte paramId;
	
	public string name;
	
	public string key;
}
