/*
 * Looks up required keys in a parameter dictionary and throws an exception with a descriptive
 * message when a key is missing; found values are returned.
 */
using System;
using System.Collections.Generic;


public class Validator {

	private Dictionary<string, string> paramList;

    public Validator(Dictionary<string, string> _paramList) {
		this.paramList = _paramList;
	}

	/// <summary>
	/// The dictionary indexer throws when "akey" is missing, and that error is replaced by a
	/// generic Exception with this message.
	/// </summary>
	public string AddRule_accesskey() {
		try {
			return this.paramList["akey"];
		}catch( Exception ) {
			throw new Exception("[Validator] Validation Error. accesskey not found");
		}
	}

	public string AddRule_consumekey() {
		try {
			return this.paramList["ckey"];
		}catch( Exception ) {
			throw new Exception("[Validator] Validation Error. consumekey not found");
		}
	}

}
