using UnityEngine;

/// <summary>
/// アトリビュートの種類のスーパークラス
/// </summary>
public interface SsAttrValue
{
	/// <summary>
	/// 値が取得できるかどうか
	/// </summary>
	bool HasValue
	{
		get;
	}

	/// <summary>
	/// 取得値の参照キーフレーム
	/// </summary>
	/// <value>The index of the key.</value>
	int RefKeyIndex
	{
		// Settable, so the referenced key frame can be changed after creation.
		get;
		set;
	}

	void SetValue( object v );
}

public interface SsAttrValueInterface
{
	SsAttrValueInterface Clone();
}
