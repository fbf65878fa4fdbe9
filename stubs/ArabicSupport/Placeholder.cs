namespace UnityArabicSupport { class Placeholder {} }
