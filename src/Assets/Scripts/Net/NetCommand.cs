/*
 * Builds an outgoing request from a short command code plus a JSON map of fields filled by the Add
 * overloads.
 */
using UnityEngine;
using MiniJson;

public class NetCommand {
    /// <summary>
    /// Protected and never set here, so it stays 0 unless a derived class assigns it.
    /// </summary>
    protected short code_;
    protected JsonValue fieldMap_ = new JsonValue();

    public NetCommand()
    {

    }

    /// <summary>
    /// Replaces the whole map, dropping any fields added earlier.
    /// </summary>
    public void SetJson(JsonValue fields)
    {
        fieldMap_ = fields;
    }

    public void Add(string key, int value)
    {
        fieldMap_.Add(key, value);
    }

    public void Add(string key, double value)
    {
        fieldMap_.Add(key, value);
    }

    public void Add(string key, long value)
    {
        fieldMap_.Add(key, value);
    }

    public void Add(string key, string value)
    {
        fieldMap_.Add(key, value);
    }

    public void Add(string key, bool value)
    {
        fieldMap_.Add(key, value);
    }

    public void Add(string key, JsonValue value)
    {
        fieldMap_.Add(key, value);
    }

    public short GetCommandCode()
    {
        return code_;
    }
}
