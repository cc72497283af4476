/*
 * Delegates for writing an object to a JsonWriter, mapping one object to another, and creating
 * IStoredRecord instances.
 */
using LitJson;

internal delegate void ObjectSetter(object obj, JsonWriter writer);

internal delegate object LzmaSevenZipThread(object input);

public delegate IStoredRecord StoredRecordFactory();
